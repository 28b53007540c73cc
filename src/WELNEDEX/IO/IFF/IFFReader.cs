/*
 * Reads an IFF file: open() checks the FORM header and returns the form type, then parse() walks
 * the chunks after it, letting a visitor decide whether each is skipped, consumed, or followed by
 * a sub-chunk with a 2-byte length. The stream is shared by every chunk object, so each reads from
 * wherever the previous one left off. parse() closes the file when done, so each open() allows one
 * parse().
 */
using System;
using System.IO;
using System.Diagnostics;

namespace WELNEDEX.IO.IFF
{
	public sealed class IFFReader
	{
		private string m_strFilename = null;
		private FileStream m_stream = null;
		private int m_iTotalLength = 0;

		public IFFReader( string strFilename )
		{
			m_strFilename = strFilename;
		}

		/// <summary>
		/// Open the IFF file and read the FORM length to validate that the length was correctly
		/// parsed.
		/// </summary>
		public string open()
		{
			string form = null;
			try
			{
				m_stream = new FileStream( m_strFilename, FileMode.Open, FileAccess.Read );
				// validateHeader consumes the FORM id and length; the next 4 bytes are the form
				// type returned here.
				m_iTotalLength = validateHeader();

				IFFChunk formChunk = new IFFChunk( m_stream );
				form = formChunk.GetID();
			}
			catch( IOException ioEx )
			{
				close();
				throw new IFFReaderException( "I/O Error occured: " + ioEx.Message );
			}
			catch( IFFReaderException ifferEx )
			{
				close();
				throw ifferEx;
			}
			return form;
		}

		/// <summary>
		/// Parse the IFF file, passing each chunk to the visitor.
		/// </summary>
		/// <param name="visitor">the visitor interested in this chunk.</param>
		public void parse( IChunkVisitor visitor )
		{
			if( m_stream == null )
				throw new IFFReaderException( "IFF file not open!" );

			try
			{
				bool readSubChunk = false;
				// Example: a FORM length of 1000 gives a total of 1008; the loop stops at position
				// 1007, so a lone trailing pad byte is never read as a chunk.
				while( m_stream.Position < m_iTotalLength - 1 )
				{
					IFFChunk chunk;
					if( !readSubChunk )
						chunk = new IFFChunk( m_stream );
					else
						chunk = new IFFSubChunk( m_stream );

					readSubChunk = false;

					switch( visitor.VisitChunk( chunk, chunk.GetID(), chunk.GetLength() ) )
					{
						case ChunkReturn.Skip:
							chunk.Skip();
							break;
						
						// The stream is left where the visitor left it, so the visitor must have
						// read the chunk's data itself.
						case ChunkReturn.ReadNextChunk:
							readSubChunk = false;
							break;
						
						case ChunkReturn.ReadNextSubChunk:
							readSubChunk = true;
							break;
					}
				}

				visitor.EndVisit();
			}
			catch( IOException ioEx )
			{
				throw new IFFReaderException( "I/O Error occured: " + ioEx.Message );
			}
			finally
			{
				close();
			}
		}

		public void close()
		{
			try
			{
				if( m_stream != null )
				{
					m_stream.Close();
					m_stream = null;
				}
			}
			catch( Exception e )
			{
				Trace.WriteLine( "Error during file stream close: " + e.Message );
				Trace.WriteLine( e.StackTrace );
			}
		}

		private int validateHeader()
		{
			IFFChunk form = new IFFChunk( m_stream );
			string formID = form.GetID();
			int iTotalLength = form.GetLength() + 8; //Add on length bytes and ID bytes.

			if( BELVONORForm.DEBUG )
			{
				Trace.WriteLine( "Read IFF header chunk: " + formID ); 
				Trace.WriteLine( "Total file length: " + iTotalLength );
			}

			if( formID != "FORM" )
				throw new IFFReaderException( "File is not in expected format!" );

			return iTotalLength;
		}
	}

	public class IFFReaderException : System.Exception
	{
		public IFFReaderException( string message ) : base( message ){}
	}
}
