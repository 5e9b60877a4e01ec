/*
 * Keeps the setup of a Kofax Capture export connector and lets the user edit it. ExporterSetup is
 * the COM class the release setup host calls. On each RunUI or ActionEvent it builds an
 * ExporterSettings from SetupData, which loads its values from the custom properties straight
 * away. ExporterSettings.Setup shows the dialog, and on OK Save writes the properties as version
 * 4, rebuilds the index field links and image paths, and then calls Settings.Apply.
 * IndexFieldMapping pairs a Kofax index field id with a destination field name. The static
 * m_OpenSetup flag is the only state carried from one action event to the next.
 */
namespace DradeLio
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	using GALRANIA.Common;
	using GALRANIA.Common.Kofax;

	using Kofax.ReleaseLib;

	using DradeLio.Dialog;

	/// <summary>
	/// One link from a Kofax index field to a destination field. Only the id and the destination
	/// name are stored; the field name is looked up again from the current index fields on each
	/// load.
	/// </summary>
	internal class IndexFieldMapping
	{
		internal readonly string	KofaxFieldName		= string.Empty;
		internal readonly string	KofaxFieldId		= "";
		internal readonly string	DestinationFieldName= string.Empty;
		internal IndexFieldMapping( string kofaxFieldName, string kofaxFieldId, string destinationFieldName )
		{
			this.KofaxFieldName = kofaxFieldName;
			this.KofaxFieldId = kofaxFieldId;
			this.DestinationFieldName = destinationFieldName;
		}
		/// <summary>
		/// Reads one mapping stored under key, e.g. "FieldMapping.0.Version" and
		/// "FieldMapping.0.KofaxFieldID". A version other than 0 throws, and Deserialize catches
		/// that and drops the entry. When kofaxFields is null, KofaxFieldName stays empty and no
		/// lookup or check runs.
		/// </summary>
		internal IndexFieldMapping( Deserializer reader, string key, IEnumerable<KfxIndexField> kofaxFields )
		{
			if( reader.ReadInt32( key + ".Version" ) == 0 )
			{
				this.KofaxFieldId	= reader.ReadString( key + ".KofaxFieldID" );
				this.DestinationFieldName= reader.ReadString( key + ".DestinationFieldName" );
			}
			else
				throw new Exception( "Deserialization: Unexpected version." );

			if( kofaxFields != null )
			{
				// Matches by Id, and the first match wins. If no current field has the stored id,
				// the constructor throws, so a mapping to a deleted field is dropped when the
				// settings load.
				foreach( KfxIndexField kfxField in kofaxFields )
				{
					if( kfxField.Id == this.KofaxFieldId )
					{
						this.KofaxFieldName = kfxField.Name;
						break;
					}
				}

				if( string.IsNullOrEmpty( this.KofaxFieldName ) )
					throw new Exception( "Can't find field label (Id: " + KofaxFieldId + ")" );

				foreach( KfxIndexField kfxField in kofaxFields )
				{
					if( kfxField.Name == this.KofaxFieldId )
					{
						this.KofaxFieldName = kfxField.Name;
						break;
					}
				}

				if( string.IsNullOrEmpty( this.KofaxFieldName ) )
					throw new Exception( "Can't find field label (Id: " + KofaxFieldId + ")" );
			}
		}
		/// <summary>
		/// The field name is not written; it is rebuilt from the id when the mapping is read back.
		/// </summary>
		internal void Serialize( Serializer writer, string key )
		{
			writer.Write( key + ".Version", 0 );
			writer.Write( key + ".KofaxFieldID", this.KofaxFieldId );
			writer.Write( key + ".DestinationFieldName", this.DestinationFieldName );
		}
		public override string ToString()
		{
			// Destination name first, e.g. "AcctNo - Account Number".
			return string.Format( "{1} - {0}", this.KofaxFieldName, this.DestinationFieldName );
		}
	}
	/// <summary>
	/// Connector settings stored in the custom properties under Exporter.Id. Every constructor
	/// calls Deserialize at once, so a new instance always reflects what is stored.
	/// </summary>
	internal class ExporterSettings: KfxReleaseSettings
	{
		internal enum ImageFileType
		{
			Pdf,
			Tif
		}
		/// <summary>
		/// The TIFF formats that the export names, compared with TifFormat.
		/// </summary>
		internal static class TifImageFormat
		{
			internal const int Undefined = -1;
			internal const int TiffUnc = 2;
		}
		internal static ExporterInfo Exporter = new ExporterInfo( "IBMOnDemand", "IBM CMOD for Kofax Capture" );
		/// <summary>
		/// Static because ExporterSetup.ActionEvent makes a new instance for each event. A batch
		/// field delete sets it, and KFX_REL_END reads it and clears it.
		/// </summary>
		private static bool m_OpenSetup = false;
		/// <summary>
		/// False after a successful read, and true when Deserialize fell back to defaults.
		/// </summary>
		internal bool UsingDefaults = true;
		internal ImageFileType FileType;
		internal string FileExtension = string.Empty;
		internal bool ArdPerBatch = true;
		/// <summary>
		/// TifImageFormat.Undefined until a TIFF format has been chosen.
		/// </summary>
		internal int TifFormat = TifImageFormat.Undefined;
		internal string ImageFilePath = string.Empty;
		internal string IndexFilePath = string.Empty;
		internal string ServerImportPath = string.Empty;
		internal string ApplicationGroup = string.Empty;
		internal string Application = string.Empty;
		internal int CodePage;
		/// <summary>
		/// Starts as an empty array rather than null, so the loops in Serialize run zero times when
		/// nothing is mapped.
		/// </summary>
		internal IndexFieldMapping[] FieldMapping = new IndexFieldMapping[0];
		internal bool DeleteImported;
		internal bool DeleteFirstPage;
		internal ExporterSettings( ReleaseSetupData settings ) : base( settings )
		{
			this.Deserialize();
		}
		internal ExporterSettings( ReleaseData settings, ExporterInfo exporter ) : base( settings, exporter )
		{
			this.Deserialize();
		}
		internal ExporterSettings( ReleaseData settings ) : base( settings, false )
		{
			this.Deserialize();
		}
		internal ExporterSettings( ReleaseData settings, bool cleanUp ) : base( settings, cleanUp )
		{
			this.Deserialize();
		}
		/// <summary>
		/// Reads the version, then the fields. Versions 0 and 1 have no ARDPerBatch or
		/// DeleteFirstPage, so these are fixed to true and false. Version 2 adds ARDPerBatch, and
		/// versions 3 and 4 also read DeleteFirstPage. Any exception, including an unknown version,
		/// replaces every value with the defaults, even values already read.
		/// </summary>
		internal void Deserialize()
		{
			// Read once, so every mapping resolves against the same field list.
			KfxIndexField[] kfxFields = this.DocumentIndexFields;
			this.UsingDefaults = false;
			using ( Deserializer reader = new Deserializer( Exporter.Id, this.CustomProperties ) )
				try
				{
					int version = reader.ReadInt32( "Version" );
					switch( version )
					{
						case 0:
						case 1:
							this.FileType = ( ImageFileType )reader.ReadInt32( "FileType" );
							this.FileExtension = reader.ReadString( "FileExtension" );
							this.ArdPerBatch = true;
							this.TifFormat = reader.ReadInt32( "TifFormat" );
							this.ImageFilePath = reader.ReadPath( "ImageFilePath" );
							this.IndexFilePath = reader.ReadPath( "IndexFilePath" );
							this.ServerImportPath = reader.ReadString( "ServerImportPath" );
							this.ApplicationGroup = reader.ReadString( "ApplicationGroup" );
							this.Application = reader.ReadString( "Application" );
							this.CodePage = reader.ReadInt32( "CodePage" );
							List<IndexFieldMapping> indexFieldMapping = new List<IndexFieldMapping>();
							int fieldMappingCount = reader.ReadInt32( "FieldMappingCount" );
							// A mapping that fails to read is skipped, and the rest close up. If
							// stored entries 0, 1 and 2 load but 1 fails, two mappings remain, and
							// the next Serialize writes them as 0 and 1.
							for( int i = 0; i < fieldMappingCount; ++i )
							try
							{
								indexFieldMapping.Add( new IndexFieldMapping( reader, "FieldMapping." + i.ToString(), kfxFields ) );
							}
							catch( Exception )
							{
							}
							this.FieldMapping = indexFieldMapping.ToArray();
							this.DeleteImported = reader.ReadBoolean( "DeleteImported" );
							this.DeleteFirstPage = false;
							break;
						case 2:
							this.FileType = ( ImageFileType )reader.ReadInt32( "FileType" );
							this.FileExtension = reader.ReadString( "FileExtension" );
							this.ArdPerBatch = reader.ReadBoolean( "ARDPerBatch" );
							this.TifFormat = reader.ReadInt32( "TifFormat" );
							this.ImageFilePath = reader.ReadPath( "ImageFilePath" );
							this.IndexFilePath = reader.ReadPath( "IndexFilePath" );
							this.ServerImportPath = reader.ReadString( "ServerImportPath" );
							this.ApplicationGroup = reader.ReadString( "ApplicationGroup" );
							this.Application = reader.ReadString( "Application" );
							this.CodePage = reader.ReadInt32( "CodePage" );
							List<IndexFieldMapping> indexFieldMappingV2 = new List<IndexFieldMapping>();
							int fieldMappingCountV2 = reader.ReadInt32( "FieldMappingCount" );
							for( int i = 0; i < fieldMappingCountV2; ++i )
							try
							{
								indexFieldMappingV2.Add( new IndexFieldMapping( reader, "FieldMapping." + i.ToString(), kfxFields ) );
							}
							catch( Exception )
							{
							}
							this.FieldMapping = indexFieldMappingV2.ToArray();
							this.DeleteImported = reader.ReadBoolean( "DeleteImported" );
							this.DeleteFirstPage = false;
							break;
						case 3:
							this.FileType = ( ImageFileType )reader.ReadInt32( "FileType" );
							this.FileExtension = reader.ReadString( "FileExtension" );
							this.ArdPerBatch = reader.ReadBoolean( "ARDPerBatch" );
							this.TifFormat = reader.ReadInt32( "TifFormat" );
							this.ImageFilePath = reader.ReadPath( "ImageFilePath" );
							this.IndexFilePath = reader.ReadPath( "IndexFilePath" );
							this.ServerImportPath = reader.ReadString( "ServerImportPath" );
							this.ApplicationGroup = reader.ReadString( "ApplicationGroup" );
							this.Application = reader.ReadString( "Application" );
							this.CodePage = reader.ReadInt32( "CodePage" );
							List<IndexFieldMapping> indexFieldMappingV3 = new List<IndexFieldMapping>();
							int fieldMappingCountV3 = reader.ReadInt32( "FieldMappingCount" );
							for( int i = 0; i < fieldMappingCountV3; ++i )
							try
							{
								indexFieldMappingV3.Add( new IndexFieldMapping( reader, "FieldMapping." + i.ToString(), kfxFields ) );
							}
							catch( Exception )
							{
							}
							this.FieldMapping = indexFieldMappingV3.ToArray();
							this.DeleteImported = reader.ReadBoolean( "DeleteImported" );
							this.DeleteFirstPage = reader.ReadBoolean( "DeleteFirstPage" );
							break;
						case 4:
							this.FileType = ( ImageFileType )reader.ReadInt32( "FileType" );
							this.FileExtension = reader.ReadString( "FileExtension" );
							this.ArdPerBatch = reader.ReadBoolean( "ARDPerBatch" );
							this.TifFormat = reader.ReadInt32( "TifFormat" );
							this.ImageFilePath = reader.ReadPath( "ImageFilePath" );
							this.IndexFilePath = reader.ReadPath( "IndexFilePath" );
							this.ServerImportPath = reader.ReadString( "ServerImportPath" );
							this.ApplicationGroup = reader.ReadString( "ApplicationGroup" );
							this.Application = reader.ReadString( "Application" );
							this.CodePage = reader.ReadInt32( "CodePage" );
							List<IndexFieldMapping> indexFieldMappingV4 = new List<IndexFieldMapping>();
							int fieldMappingCountV4 = reader.ReadInt32( "FieldMappingCount" );
							for( int i = 0; i < fieldMappingCountV4; ++i )
							try
							{
								indexFieldMappingV4.Add( new IndexFieldMapping( reader, "FieldMapping." + i.ToString(), kfxFields ) );
							}
							catch( Exception )
							{
							}
							this.FieldMapping = indexFieldMappingV4.ToArray();
							this.DeleteImported = reader.ReadBoolean( "DeleteImported" );
							this.DeleteFirstPage = reader.ReadBoolean( "DeleteFirstPage" );
							break;
						default:
							throw new Exception( Exporter.Label + ": Deserialization: Unexpected version." );
					}
				}
				catch( Exception )
				{
					// Defaults are PDF output, the extension "out", one ARD per batch, the code
					// page of Encoding.Default, and no field mappings.
					this.UsingDefaults = true;
					this.FileType = ImageFileType.Pdf;
					this.FileExtension = "out";
					this.ArdPerBatch = true;
					this.TifFormat = TifImageFormat.Undefined;
					this.ImageFilePath = string.Empty;
					this.IndexFilePath = string.Empty;
					this.ServerImportPath = string.Empty;
					this.ApplicationGroup = string.Empty;
					this.Application = string.Empty;
					this.CodePage = Encoding.Default.CodePage;
					this.FieldMapping = new IndexFieldMapping[ 0 ];
					this.DeleteImported = false;
					this.DeleteFirstPage = false;
				}
		}
		/// <summary>
		/// Writes version 4, the highest case Deserialize accepts, so the key layout here must
		/// match case 4 there. It then copies the settings into the Kofax release settings.
		/// </summary>
		internal void Serialize()
		{
			using( Serializer writer = new Serializer( Exporter.Id, this.CustomProperties ) )
			{
				writer.Write( "Version", 4 );
				writer.Write( "FileType", ( int )this.FileType );
				writer.Write( "FileExtension", this.FileExtension );
				writer.Write( "ARDPerBatch", this.ArdPerBatch );
				writer.Write( "TifFormat", this.TifFormat );
				writer.WritePath( "ImageFilePath", this.ImageFilePath );
				writer.WritePath( "IndexFilePath", this.IndexFilePath );
				writer.Write( "ServerImportPath", this.ServerImportPath );
				writer.Write( "ApplicationGroup", this.ApplicationGroup );
				writer.Write( "Application", this.Application );
				writer.Write( "CodePage", this.CodePage );
				writer.Write( "FieldMappingCount", this.FieldMapping.Length );
				for( int i = 0; i < this.FieldMapping.Length; ++i )
					this.FieldMapping[ i ].Serialize( writer, "FieldMapping." + i.ToString() );
				writer.Write( "DeleteImported", this.DeleteImported );
				writer.Write( "DeleteFirstPage", this.DeleteFirstPage );
				SaveCaller();
				// The links are cleared and then rebuilt from FieldMapping, so removed mappings do
				// not remain. Each link uses KofaxFieldName as its source, which is what Validate
				// compares.
				Settings.Links.RemoveAll();
				for( int i = 0; i < this.FieldMapping.Length; ++i )
					Settings.Links.Add( this.FieldMapping[ i ].KofaxFieldName, KfxLinkSourceType.KFX_REL_INDEXFIELD, this.FieldMapping[ i ].DestinationFieldName );

				// All three paths are cleared first, so only the path for the chosen file type
				// stays set. If FileType is neither Pdf nor Tif, both paths stay empty and
				// KofaxPDFReleaseScriptEnabled keeps its previous value.
				Settings.ImageFilePath = string.Empty;
				Settings.TextFilePath = string.Empty;
				Settings.KofaxPDFPath = string.Empty;
				Settings.SkipFirstPage = this.DeleteFirstPage ? 1 : 0;
				switch( this.FileType )
				{
					case ImageFileType.Pdf:
						Settings.KofaxPDFPath = this.ImageFilePath;
						Settings.KofaxPDFReleaseScriptEnabled = true;
						break;
					case ImageFileType.Tif:
						Settings.ImageFilePath = this.ImageFilePath;
						Settings.KofaxPDFReleaseScriptEnabled = false;
						break;
				}
			}
		}
		/// <summary>
		/// Copies the values into a modal dialog. Only on OK are they copied back and saved through
		/// Save. Cancel leaves this object and the stored settings unchanged. Returns whether
		/// anything was saved.
		/// </summary>
		internal bool Setup()
		{
			SetupDialog dlg = new SetupDialog( this );
			dlg.FileType = this.FileType;
			dlg.FileExtension = this.FileExtension;
			dlg.ARDPerBatch = this.ArdPerBatch;
			dlg.TifFormat = this.TifFormat;
			dlg.ImageFilePath = this.ImageFilePath;
			dlg.IndexFilePath = this.IndexFilePath;
			dlg.ServerImportPath = this.ServerImportPath;
			dlg.ApplicationGroup = this.ApplicationGroup;
			dlg.Application = this.Application;
			dlg.CodePage = this.CodePage;
			dlg.FieldMapping = this.FieldMapping;
			dlg.DeleteImported = this.DeleteImported;
			dlg.DeleteFirstPage = this.DeleteFirstPage;
			if( DialogResult.OK == dlg.ShowDialog() )
			{
				this.FileType = dlg.FileType;
				this.FileExtension = dlg.FileExtension;
				this.ArdPerBatch = dlg.ARDPerBatch;
				this.TifFormat = dlg.TifFormat;
				this.ImageFilePath = dlg.ImageFilePath;
				this.IndexFilePath = dlg.IndexFilePath;
				this.ServerImportPath = dlg.ServerImportPath;
				this.ApplicationGroup = dlg.ApplicationGroup;
				this.Application = dlg.Application;
				this.CodePage = dlg.CodePage;
				this.FieldMapping = dlg.FieldMapping;
				this.DeleteImported = dlg.DeleteImported;
				this.DeleteFirstPage = dlg.DeleteFirstPage;
				dlg.Dispose();
				this.Save();
				return true;
			}
			dlg.Dispose();
			return false;
		}
		/// <summary>
		/// Handles host notifications. KFX_REL_START clears any leftover flag. A batch field delete
		/// only sets m_OpenSetup, so the dialog opens later at KFX_REL_END. Any exception is logged
		/// and reported as -1 instead of being passed on, including the one Validate throws after a
		/// batch field rename.
		/// </summary>
		internal KfxReturnValue ActionEvent( KfxActionValue actionId, string str1, string str2 )
		{
			try
			{
				switch( actionId )
				{
					case KfxActionValue.KFX_REL_START:
						m_OpenSetup = false;
						break;
					case KfxActionValue.KFX_REL_END:
						if( m_OpenSetup )
							this.Setup();
						m_OpenSetup = false;
						break;
					case KfxActionValue.KFX_REL_BATCHFIELD_INSERT:
						this.Save();
						break;
					case KfxActionValue.KFX_REL_BATCHFIELD_DELETE:
						m_OpenSetup = true;
						break;
					case KfxActionValue.KFX_REL_RELEASESETUP_DELETE:
						this.Save();
						break;
					case KfxActionValue.KFX_REL_BATCHCLASS_RENAME:
						this.Setup();
						break;
					case KfxActionValue.KFX_REL_BATCHFIELD_RENAME:
						this.Validate();
						break;
					// In C# the position of default among the labels has no effect. The events
					// listed below it return success without doing anything, and every other event
					// is reported as unsupported.
					default:
						return KfxReturnValue.KFX_REL_UNSUPPORTED;
					case KfxActionValue.KFX_REL_INDEXFIELD_INSERT:
					case KfxActionValue.KFX_REL_INDEXFIELD_DELETE:
					case KfxActionValue.KFX_REL_IMPORT:
					case KfxActionValue.KFX_REL_UPGRADE:
					case KfxActionValue.KFX_REL_PUBLISH_CHECK:
					case KfxActionValue.KFX_REL_DOCCLASS_RENAME:
						return KfxReturnValue.KFX_REL_SUCCESS;
				}
				return KfxReturnValue.KFX_REL_SUCCESS;
			}
			catch( Exception ex )
			{
				GALRANIA.Common.Utilities.Log( Settings, "Export Connector: " + Exporter.Label, "ActionEvent: " + actionId.ToString(), ex );
				return ( KfxReturnValue )( -1 );
			}
		}
		/// <summary>
		/// Serialize must run before Apply, so that Apply commits the new custom properties, links
		/// and paths.
		/// </summary>
		private void Save()
		{
			Serialize();
			Settings.Apply();
		}
		/// <summary>
		/// Throws on the first index field link whose source no longer names a current document
		/// index field. For example, a link from "Invoice" fails after that field is renamed. Links
		/// of other source types are not checked.
		/// </summary>
		private void Validate()
		{
			KfxIndexField[] indexFields = DocumentIndexFields;
			foreach( Link link in Settings.Links )
				if( link.SourceType == KfxLinkSourceType.KFX_REL_INDEXFIELD )
				{
					bool isValid = false;
					foreach( KfxIndexField indexField in indexFields )
						if( indexField.Name == link.Source )
						{
							isValid = true;
							break;
						}
					if( !isValid )
						throw new Exception( "Invalid field mapping. Please open the Export Connector Setup dialog and click OK." );
				}
		}
	}
	/// <summary>
	/// COM-visible with a fixed Guid and ProgId, which are the identity the class is registered
	/// under. The host drives it through OpenScript, RunUI, ActionEvent and CloseScript.
	/// </summary>
	[ComVisible( true ), Guid( "9F87ADDF-8E51-4368-A008-705D7FE43B2F" ), ProgId( "DradeLio.Setup" ), ClassInterface( ClassInterfaceType.None )]
	public class ExporterSetup
        : 
        IKfxReleaseSetupScript, IDisposable
	{
		/// <summary>
		/// Must be set before RunUI or ActionEvent, because both build their settings from it.
		/// </summary>
		public ReleaseSetupData SetupData
		{
			get;
			set;
		}
		#region IDisposable Members
		/// <summary>
		/// Releases the child collections before SetupData, since they are reached through
		/// SetupData. Setting it to null makes a second call do nothing.
		/// </summary>
		public void Dispose()
		{
			if( null != SetupData )
			{
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject( SetupData.BatchFields );
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject( SetupData.CustomProperties );
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject( SetupData.IndexFields );
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject( SetupData.Links );
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject( SetupData );
				SetupData = null;
			}
		}
		#endregion
		#region IKfxReleaseSetupScript Members
		public KfxReturnValue OpenScript()
		{
			return KfxReturnValue.KFX_REL_SUCCESS;
		}
		public KfxReturnValue RunUI()
		{
            // Loads fresh settings from the stored properties. The result of Setup is ignored, and
            // success is returned either way.
            ExporterSettings cfg = new ExporterSettings( SetupData );
            cfg.Setup();
			return KfxReturnValue.KFX_REL_SUCCESS;
		}
		public KfxReturnValue CloseScript()
		{
			Dispose();
			return KfxReturnValue.KFX_REL_SUCCESS;
		}
        public KfxReturnValue ActionEvent( ref KfxActionValue actionId, ref string str1, ref string str2 )
        {
            // A new instance is made for each event, so only the static m_OpenSetup carries over
            // between events. The ref arguments are passed on by value, so no change flows back to
            // the caller.
            ExporterSettings config = new ExporterSettings( SetupData );
            return config.ActionEvent( actionId, str1, str2 );
        }
		#endregion
	}
}
