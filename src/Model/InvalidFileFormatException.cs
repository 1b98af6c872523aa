using System;

namespace GaldeDex.Model
{
	/// <summary>
	/// A document file that is not a readable competition file.
	/// </summary>
	internal sealed class InvalidFileFormatException : Exception
	{
		internal InvalidFileFormatException( String message ) : base( message ) { }
		internal InvalidFileFormatException( String message, Exception innerException ) : base( message, innerException ) { }
	}

	/// <summary>
	/// Fixed names of the document file.
	/// </summary>
	internal static class ModelResources
	{
		/// <summary>The competition file is a zip archive.</summary>
		internal const String responsibilityFileExtensionName = ".zip";
	}
}
