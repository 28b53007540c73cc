/*
 * Sets what a properties page supplies: initialising and saving its settings, a title, and its
 * container form.
 */
using System;
using System.Windows.Forms;

namespace WELNEDEX.Properties {
	public interface IPropertiesPage {

		void InitProperties();

		void SaveProperties();
		
		String GetTitle();
		
		void SetContainer(PropertiesContainerForm container);
	}
}
