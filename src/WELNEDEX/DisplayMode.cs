/*
 * Lists six ways of drawing a model, from bare points to smooth shading.
 */
namespace WELNEDEX
{
	public enum DisplayMode
	{
		Points,Wireframe,AAWireframe,HiddenLine,FlatShade,SmoothShade
	}
}
