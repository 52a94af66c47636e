/*
 * Wraps the SolidWorks Document Manager so documents can be read without opening them in
 * SolidWorks. The constructor creates the factory and application once. OpenDoc then holds one
 * current document in mSwDoc, and the property, reference and preview methods read that document.
 * CloseDoc or the finalizer releases it. If set-up fails, mSwDM stays null and every later OpenDoc
 * returns false.
 */
using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swdocumentmgr;
using SolidWorks.Interop.swconst;
using BatchProcess.Support;

namespace BatchProcess.Core
{
    // class wraps the SolidWorks document manager API object
    public class SWDocumentManager
    {
        private SldWorks mSolidWorks;
        private SwDmDocumentOpenError mOpenErrors;
        private SwDMClassFactory mSwCF;
        private ISwDMApplication mSwDM;
        private SwDMDocument12 mSwDoc;

        /// <summary>
        /// The return value of Initialise is ignored; failure shows only later, when OpenDoc
        /// returns false.
        /// </summary>
        public SWDocumentManager(SldWorks swApp)
        {
            mSolidWorks = swApp;
            Initialise();
        }

        ~SWDocumentManager()
        {
            Deinitialise();
        }

        private bool Initialise()
        {
            try
            {
                Object docMan;
                // The ProgID lookup uses the registered COM class; when activation throws
                // NotImplementedException, the factory is constructed directly instead.
                try { docMan = Activator.CreateInstance(Type.GetTypeFromProgID("SwDocumentMgr.SwDMClassFactory")); }
                catch (NotImplementedException) { docMan = new SwDMClassFactory(); } // no COM activation here (Mono): the stand-in

                mSwCF = (SwDMClassFactory)docMan;
				// The licence string is passed to GetApplication as is; if the call throws, the
				// catch below clears both handles.
				mSwDM = mSwCF.GetApplication("<SWDM_LICENSE_KEY>");
            }
            catch
            {
                mSwCF = null;
                mSwDM = null;
                return false;
            }

            return true;
        }

        private void Deinitialise()
        {
            // CloseDoc is called without saving, and its errors are swallowed so that teardown
            // continues.
            if (mSwDoc != null)
            {
                try
                {
                    mSwDoc.CloseDoc();
                }
                catch
                {
                }
            }

            mSwCF = null;
            mSwDM = null;
            mSwDoc = null;
        }

        public bool OpenDoc(string filename, bool readOnly)
        {
            // Without the Document Manager (missing, or its licence rejected) no document opens
            if (mSwDM == null)
                return false;

            // The Document Manager type is chosen from the file extension; mOpenErrors receives
            // the outcome.
            mSwDoc = (SwDMDocument12)mSwDM.GetDocument(filename,
                SolidWorksHelpers.GetSolidWorksDMTypeFromPath(filename), readOnly,
                out mOpenErrors);

            // Any open error clears mSwDoc, so methods that check for null see that no document is
            // open.
            if (mOpenErrors != SwDmDocumentOpenError.swDmDocumentOpenErrorNone)
            {
                mSwDoc = null;
                return false;
            }

            return true;
        }

        public void CloseDoc(bool save)
        {
            if (mSwDoc == null)
                return;

            // Saves only on request, then closes and clears the handle so a second call does
            // nothing.
            if (save)
                mSwDoc.Save();

            mSwDoc.CloseDoc();
            mSwDoc = null;
        }

		public string[] GetExternalReferences()
		{
			object refTypes;
			object refNumbers;

			// The reference types and counts are read into locals and dropped; only the path list
			// is returned.
			dynamic filePaths = mSwDoc.GetAllExternalReferences3(
				mSwDM.GetSearchOptionObject(),
				out refTypes,
				out refNumbers);

			return filePaths;
		}

		public string GetCustomProperty(string configuration, string name)
		{
			if (mSwDoc == null)
				return string.Empty;

			try
			{
				SwDmCustomInfoType optionType;
				string optionValue;

				// An empty configuration name reads the document-level property; any other name
				// reads that configuration's property.
				if (configuration == string.Empty)
				{
					optionValue = mSwDoc.GetCustomProperty(name, out optionType);
				}
				else
				{
					SwDMConfiguration swConfig =
							(SwDMConfiguration)mSwDoc.ConfigurationManager.
								GetConfigurationByName(configuration);

					optionValue = swConfig.GetCustomProperty(name, out optionType);
				}

				return optionValue;
			}
			catch
			{
				// Any failure, including an unknown configuration name, gives an empty string, the
				// same result as having no open document.
				return string.Empty;
			}
		}

		public string[] CustomPropertyNames()
		{
			// The COM result is converted to a string array at run time through dynamic.
			return (dynamic)mSwDoc.GetCustomPropertyNames();
		}

		public object GetPreviewImage()
		{
			object previewBmp;
			SwDmPreviewError error;

			// ask the api to retrieve the preview bitmap
			previewBmp = mSwDoc.GetPreviewBitmap(out error);

			// see if we got the image
			if (error != SwDmPreviewError.swDmPreviewErrorNone)
				return null;

			// Returned as the raw COM object; the caller must convert it to an image.
			return previewBmp;
		}
    }
}
