/*
 * Describes one project file sent to a batch agent. Setting Path derives the drawing path, name,
 * directory and document type together, so those values always match the last path set. The PDM
 * flags and file ID come only from the constructor or UpdateLockState. Private setters let the
 * data-contract serializer restore each value as sent.
 */
using System.IO;
using System.Runtime.Serialization;
using BatchProcess.Support;

namespace BatchProcess.Core
{
	[DataContract]
	public class RawProjectFile
	{
		protected string mPath;
		protected string mDirectory;
		protected string mDrawingPath;
		protected string mName;
		protected string mExternalPath;
		protected ProjectFileType mModelType;

		protected bool mIsPDM;
		protected bool mIsPDMCheckedOut;
		protected int mPDMFileID;

		[DataMember]
		public bool IsPDM
		{
			get { return mIsPDM; }
			private set { mIsPDM = value; }
		}

		[DataMember]
		public bool IsPDMCheckedOut
		{
			get { return mIsPDMCheckedOut; }
			private set { mIsPDMCheckedOut = value; }
		}

		[DataMember]
		public int PDMFileID
		{
			get { return mPDMFileID; }
			private set { mPDMFileID = value; }
		}

		[DataMember]
		public string ModelTypeString 
		{ 
			get
			{
				// Maps the document type to a display label; values not listed fall to "Unknown".
				switch(mModelType)
				{
					case ProjectFileType.swDocASSEMBLY:
						return "Assembly";
					case ProjectFileType.swDocDRAWING:
						return "Drawing";
					case ProjectFileType.swDocPART:
						return "Part";
					case ProjectFileType.swDocSDM:
						return "SolidWorks Document Mananger Document";
					case ProjectFileType.swDocNONE:
						return "None";
					case ProjectFileType.swDocExternalFile:
						return "External File";
					default:
						return "Unknown";
				}
			}

			// ignored during serialization
			private set { return; }
		}

		[DataMember]
		public virtual string Path
		{
			get { return mPath; }
			// Each derived field is cleared to empty for a null or empty path, so readers never
			// see null for those fields.
			set
			{
				mPath = value;

				// Replaces the last three characters with "drw", so "C:\a\b.sldprt" becomes
				// "C:\a\b.slddrw"; Name becomes "b" and Directory becomes "C:\a".
				mDrawingPath = (mPath == string.Empty || mPath == null) ? string.Empty
						: mPath.Substring(0, mPath.Length - 3) + "drw";
				mName = (mPath == string.Empty || mPath == null) ? string.Empty 
						: System.IO.Path.GetFileNameWithoutExtension(mPath);
				mDirectory = (mPath == string.Empty || mPath == null) ? string.Empty 
						: System.IO.Path.GetDirectoryName(mPath);

				// Runs for null or empty paths too, so the type is always recomputed.
				mModelType = SolidWorksHelpers.GetSolidWorksTypeFromPath(mPath);
			}
		}

		[DataMember]
		public string DrawingPath
		{
			get { return mDrawingPath; }
			private set { mDrawingPath = value; }
		}

		[DataMember]
		public string ExternalPath
		{
			get { return mExternalPath; }
			set { mExternalPath = value; }
		}

		[DataMember]
		public string Directory
		{
			get { return mDirectory; }
			private set { mDirectory = value; }
		}

		[DataMember]
		public string Name
		{
			get { return mName; }
			private set { mName = value; }
		}

		[DataMember]
		public ProjectFileType ModelType
		{
			get { return mModelType; }
			private set { mModelType = value; }
		}

		public RawProjectFile(
			bool isPDM,
			bool isCheckedOut,
			int pdmFileID,
			string path)
		{
			mIsPDMCheckedOut = isCheckedOut;
			mIsPDM = isPDM;
			mPDMFileID = pdmFileID;
			// Goes through the property setter so that the derived fields are filled at
			// construction.
			Path = path;
		}

		public void UpdateLockState(bool checkedOut, string path)
		{
			mIsPDMCheckedOut = checkedOut;
			// Reassigning Path re-derives the name, directory, drawing path and type, which keeps
			// them in step if the file moved on checkout.
			Path = path;
		}
	}
}
