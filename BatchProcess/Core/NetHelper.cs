/*
 * Supplies the network settings shared by both ends of the batch service. It builds one unsecured
 * TCP binding with very large size limits. It also lists the job and project types the
 * data-contract serializer must accept when they arrive in loosely typed fields.
 */
using System;
using System.Linq;
using System.ServiceModel;
using BatchProcess.Jobs;
using System.Xml;

namespace BatchProcess.Core
{
	public class NetHelper
	{
		public static NetTcpBinding GetDefaultTCPBinding()
		{
			// Security is off, and message, buffer and reader quotas are at their maximum so large
			// job batches are not rejected; receiving never times out, while sends may take up to
			// four hours.
			return new NetTcpBinding(SecurityMode.None)
			{
				MaxReceivedMessageSize = Int32.MaxValue,
				ReaderQuotas = XmlDictionaryReaderQuotas.Max, 
				ReceiveTimeout = TimeSpan.MaxValue, 
				SendTimeout = TimeSpan.FromHours(4),
				MaxConnections = 4096, 
				MaxBufferSize = Int32.MaxValue
			};
		}

		public static Type[] GetKnownTypes()
		{
			// Returned as a fresh array on each call; a job class missing here cannot be sent
			// inside an object-typed member.
			return new Type[]
					{
						// included job definitions
						typeof(DrawingTemplateItem),
						typeof(PrinterProfile),
						typeof(PrinterProfileItem),
						typeof(CustomPropertyItem),
						typeof(CustomPropertyRule),

						// job items
						typeof(JobItem),
						typeof(PrintItem),
						typeof(ReplaceTemplateItem),
						typeof(RunMacroItem),
						typeof(SaveDrawingAsItem),
						typeof(ImportFileItem),
						typeof(SaveModelAsItem),
						typeof(RawProjectFile),
						typeof(FileInfoItem)
					};
		}
	}
}
