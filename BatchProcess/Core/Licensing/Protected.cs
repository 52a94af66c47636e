using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Management;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlServerCe;

namespace BatchProcess.Core.Licensing
{
	/// <summary>
	/// Protected - encodes/decodes string
	/// </summary>
	internal static class Protected
	{
		// set the name of the isolated storage file
		static readonly string ISOLATED_FILE_NAME = "protected.BatchProcess.2";

		/// <summary>
		/// Deactivates the license on the activation server and removes the protected string from isolated storage
		/// </summary>
		public static bool DeleteActivation()
		{
			// get protected string from isolated storage
			string data = GetProtected();

			IsolatedStorageFile isoFile =
					IsolatedStorageFile.GetStore(
				IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine,
				null, null);
			bool bFileExist = false;

			string[] names = isoFile.GetFileNames(ISOLATED_FILE_NAME);
			foreach (string name in names)
				if (name == ISOLATED_FILE_NAME) bFileExist = true;

			StringBuilder sb = new StringBuilder();

			// copy in to byte[]
			byte[] byData = new byte[200];

			// Checked only after the store is opened and the file looked up; an empty or missing
			// record returns false without contacting the server.
			if ((data == null) || (data == String.Empty)) return false;

			// must be server:customerID-encrypted
			string[] sData = data.Split(new Char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);

			//http request that will delete back-end server as well.
			ServicePointManager.Expect100Continue = true;
			ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
			// The request needs sData[1] and sData[2], so the stored record must split on ':' into
			// at least three non-empty parts; a shorter record throws here, outside the try block.
			HttpWebRequest http = (HttpWebRequest)WebRequest.Create("https://www.activation.example/activation.php?CustCode=" + sData[1] + "&ActCode=" + sData[2]);
			try
			{
				//If the server was not updated, might as well not deactivate it in order to prevent sandbox resets.
				HttpWebResponse response = (HttpWebResponse)http.GetResponse();

				Stream webresponse = response.GetResponseStream();
				string sResp = null;
				int count = 0;

				// Reads in 200-byte chunks until Read returns 0; each chunk is decoded as ASCII,
				// so only ASCII responses compare correctly.
				do
				{
					// fill the buffer with data
					count = webresponse.Read(byData, 0, byData.Length);

					// make sure we read some data

					if (count != 0)
					{
						// translate from bytes to ASCII text
						sResp = Encoding.ASCII.GetString(byData, 0, count);

						// continue building the string
						sb.Append(sResp);
					}
				}
				while (count > 0); // any more data to read?

				string resp = sb.ToString();

				// check the server's response
				switch (resp)
				{
					//Invalid Customer use. This person is sharing his license code.
					case "NOACT":
						MessageBox.Show(LocalizedResources.InvalidCustomer);
						return false;

					// valid code, proceed
					case "-L11KKF":
						MessageBox.Show(LocalizedResources.DeactivationSuccessful);

						// The local record is removed only after the server confirms deactivation,
						// so a failed or refused request leaves the activation in place.
						if (bFileExist)
							isoFile.DeleteFile(ISOLATED_FILE_NAME);

						return true;

				}
			}
			catch
			{
				// Every exception from the request or reading the response, including non-success
				// HTTP status, ends here with the record kept.
				MessageBox.Show("Activation Service Unavailable", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// Any response other than the two known codes also returns false and keeps the record.
			return false;
		}

		/// <summary>
		/// Gets the protected string from isolated storage
		/// </summary>
		/// <returns>serialized string, not encrypted</returns>
		public static string GetProtected()
		{
			IsolatedStorageFile isoFile =
					IsolatedStorageFile.GetStore(
				IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine,
				null, null);
			bool bFileExist = false;

			string[] names = isoFile.GetFileNames(ISOLATED_FILE_NAME);
			foreach (string name in names)
				if (name == ISOLATED_FILE_NAME) bFileExist = true;

			if (bFileExist)
			{
				// stream it in
				IsolatedStorageFileStream rs = new IsolatedStorageFileStream(ISOLATED_FILE_NAME, FileMode.Open, isoFile);
				StreamReader sr = new StreamReader(rs);

				string s = sr.ReadToEnd();

				sr.Close();
				rs.Close();
				// Closing the store here means callers such as DeleteActivation open their own
				// store handle.
				isoFile.Close();
				return s;
			}
			else
			{
				isoFile.Close();
				return string.Empty;
			}
		}

		/// <summary>
		/// Sets the protected string and saved to isolated storage
		/// </summary>
		/// <param name="data">serialized string, not encrypted</param>
		public static string SetProtected(string data)
		{
			IsolatedStorageFile isoFile =
					IsolatedStorageFile.GetStore(
				IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine,
				null, null);

			// stream out to file
			IsolatedStorageFileStream ws = new IsolatedStorageFileStream(ISOLATED_FILE_NAME, FileMode.Create, isoFile);
			StreamWriter sw = new StreamWriter(ws);
			// WriteLine appends a newline, which GetProtected returns as part of the string.
			sw.WriteLine(data);

			sw.Close();
			isoFile.Close();
			return null;
		}

		/// <summary>
		/// Computes a unique ID based on processor ID and drive volume ID (first ready drive if none given)
		/// </summary>
		/// <returns>unique id</returns>
		public static string GetUniqueID(String drive)
		{
			// get drive letter of os
			if (drive == string.Empty)
			{
				// get first hard drive
				foreach (DriveInfo compInfo in DriveInfo.GetDrives())
				{

					if (compInfo.IsReady)
					{
						drive = compInfo.RootDirectory.ToString();
						break;
					}
				}
			}

			// Win32_LogicalDisk DeviceID expects "C:" form, and getVolumeSerial appends the colon
			// itself, so ":\" is stripped to leave the bare letter.
			if (drive.EndsWith(@":\"))
			{

				//C:\ doesn't work

				drive = drive.Substring(0, drive.Length - 2);

			}

			string volumeSerial = getVolumeSerial(drive);
			string cpuID = getCPUID();

			// Result depends on the current year and month, so the same machine yields a different
			// ID each month; e.g. 2024 and March add "1012" and "9". cpuID must be longer than 13
			// characters or Substring(13) throws.
			return cpuID.Substring(13) + cpuID.Substring(1, 4) + volumeSerial + (DateTime.Now.Year / 2).ToString() + cpuID.Substring(4, 4) + (DateTime.Now.Month * 3).ToString();

		}

		/// <summary>
		/// Returns volume serial of drive
		/// </summary>
		/// <param name="drive">drive to get serial from, must be no colon</param>
		/// <returns>volume serial</returns>

		static string getVolumeSerial(string drive)
		{
			// drive must be a bare letter; an empty string (no ready drive found) makes this
			// lookup fail.
			ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + drive + ":\"");
			disk.Get();
			string volumeSerial = disk["VolumeSerialNumber"].ToString();
			disk.Dispose();
			return volumeSerial;
		}

		/// <summary>
		/// Retrieves the CPU ID of the CPU
		/// </summary>
		/// <returns>cpu id</returns>
		static string getCPUID()
		{
			string cpuInfo = "";

			//create an instance of the Management class with the
			//Win32_Processor class

			ManagementClass mgmt = new ManagementClass("win32_processor");

			//create a ManagementObjectCollection to loop over all instances in Win32_Processor
			//get only the first CPU's ID

			ManagementObjectCollection objCol = mgmt.GetInstances();
			foreach (ManagementObject obj in objCol)
			{
				// Only the first processor instance is used; if none exist an empty string is
				// returned.
				if (cpuInfo == "")
				{
					//Get only the first CPU's ID
					cpuInfo = obj.Properties["processorID"].Value.ToString();
					break;
				}
			}

			return cpuInfo;
		}

		/// <summary>
		/// Hashes the string
		/// </summary>
		/// <param name="str">string</param>
		/// <returns>hashed string</returns>
		public static string HashString(string str)
		{
			// encode string
			SHA1 sha1 = new SHA1CryptoServiceProvider();

			string hash = string.Empty;
			byte[] bytStr = sha1.ComputeHash(System.Text.Encoding.Unicode.GetBytes(str));
			foreach (byte b in bytStr)
			{
				// Two uppercase hex digits per byte, giving a 40-character string for the 20-byte
				// SHA-1 of the UTF-16 input.
				hash += string.Format("{0,2:X2}", b);
			}

			return hash;
		}
	}
}
