/*
 * Sends face biometric requests to a remote server as JSON and reads back the nested reply. The
 * data-contract classes nest as request → script results → capture step results → data items, and
 * each level carries metadata name/value pairs. CloudEnroll and CloudMatch each build a request
 * with one script result and one step, then hand it to SendRequest. SendRequest serializes it,
 * POSTs it, checks the HTTP status and deserializes the reply. Each caller then checks the reply's
 * shape and pulls out its result, throwing an Exception when the reply is not as expected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;


namespace BCAAdapter
{
    /// <summary>
    /// A name/value pair with lowercase JSON keys. It tags outgoing items and carries results such
    /// as templateGenerated, matchDecision and matchScore.
    /// </summary>
    [DataContract]
    internal class MetaDataItem
    {
        public MetaDataItem(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        [DataMember(Name = "name")]
        public string Name;

        [DataMember(Name = "value")]
        public string Value;
    }

    /// <summary>
    /// One payload with its own identifier and metadata. Data holds a string such as a base64 image
    /// or a template.
    /// </summary>
    [DataContract]
    internal class DataItem
    {
        /// <summary>
        /// The list starts empty so builders can Add to it directly.
        /// </summary>
        public DataItem()
        {
            this.MetaData = new List<MetaDataItem>();
        }

        [DataMember(Name = "identifier")]
        public string Identifier;

        [DataMember(Name = "data")]
        public string Data;

        [DataMember(Name = "metaData")]
        public List<MetaDataItem> MetaData;
    }

    [DataContract]
    internal class MessageBodyItem
    {
        /// <summary>
        /// DataItems is left null here, and the request builders assign a new list before adding
        /// items.
        /// </summary>
        public MessageBodyItem()
        {
            this.MetaData = new List<MetaDataItem>();
        }

        [DataMember(Name = "identifier")]
        public string Identifier;

        [DataMember(Name = "dataItems")]
        public List<DataItem> DataItems;

        [DataMember(Name = "metaData")]
        public List<MetaDataItem> MetaData;
    }

    [DataContract]
    internal class MessageBody
    {
        /// <summary>
        /// Every request built here sends the same fixed script identifier.
        /// </summary>
        public MessageBody()
        {
            this.CaptureScriptIdentifier = "YAP";
            this.CaptureStepResults = new List<MessageBodyItem>();
        }

        [DataMember(Name = "captureScriptIdentifier")]
        public string CaptureScriptIdentifier;

        [DataMember(Name = "captureStepResults")]
        public List<MessageBodyItem> CaptureStepResults;
    }

    [DataContract]
    internal class CloundRequest
    {
        public CloundRequest()
        {
            this.CaptureScriptResults = new List<MessageBody>();
        }

        [DataMember(Name = "captureScriptResults")]
        public List<MessageBody> CaptureScriptResults;
    }

    /// <summary>
    /// The reply reuses the MessageBody shape. The constructor runs only when code creates the
    /// object; a deserialized reply gets its lists only from the JSON.
    /// </summary>
    [DataContract]
    internal class CloundResponse
    {
        public CloundResponse()
        {
            this.CapturedDataProcessingResults = new List<MessageBody>();
        }

        [DataMember(Name = "capturedDataProcessingResults")]
        public List<MessageBody> CapturedDataProcessingResults;
    }

    public class ZenleRenCloudAPI
	{
		/// <summary>
		/// The private constructor blocks instances, so callers use the static methods only.
		/// </summary>
		private ZenleRenCloudAPI()
		{
		}

		/// <summary>
		/// Serializes the request to JSON, sends it with the given method, and deserializes the
		/// body as CloundResponse. It throws on a status other than 200 or 201, or when the body
		/// deserializes to null.
		/// </summary>
		private static CloundResponse SendRequest(string url, string method, CloundRequest requestObj)
		{
			WebRequest webRequest = WebRequest.Create(url);
			webRequest.ContentType = "application/json";
			webRequest.Method = method;
			// This 5000 ms limit applies to GetRequestStream and GetResponse.
			webRequest.Timeout = 5000;

			DataContractJsonSerializer requestSerializer = new DataContractJsonSerializer(typeof(CloundRequest));
			using (MemoryStream memoryStream = new MemoryStream())
			{
				requestSerializer.WriteObject(memoryStream, requestObj);
				// Rewinds to the start so the reader sees the whole serialized JSON.
				memoryStream.Position = 0L;

				StreamReader streamReader = new StreamReader(memoryStream);
				string json = streamReader.ReadToEnd();

				// ContentLength must be set from the UTF-8 byte count before the body is written;
				// non-ASCII characters take more than one byte each.
				byte[] bytes = Encoding.UTF8.GetBytes(json);
				webRequest.ContentLength = (long)bytes.Length;

				Stream requestStream = webRequest.GetRequestStream();
				requestStream.Write(bytes, 0, bytes.Length);
				requestStream.Close();
			}

			// HttpWebRequest throws WebException for error statuses, so the check below only
			// rejects other non-error codes.
			HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
			if (webResponse.StatusCode != HttpStatusCode.OK && webResponse.StatusCode != HttpStatusCode.Created)
			{
				throw new Exception("HTTP " + ((int)webResponse.StatusCode).ToString() + " when trying to communicate with network server.");
			}

			DataContractJsonSerializer responseSerializer = new DataContractJsonSerializer(typeof(CloundResponse));
			CloundResponse result = (CloundResponse)responseSerializer.ReadObject(webResponse.GetResponseStream());
			if (result == null)
			{
				throw new Exception("Unable to read server response. Invalid format.");
			}

			webResponse.Close();
			return result;
		}

		/// <summary>
		/// Enrolls one base64 JPG. It returns the data of the faceTemplateRecord item when
		/// processingResult reports templateGenerated true, and null otherwise.
		/// </summary>
		public static string CloudEnroll(string b64Image)
		{
			DataItem dataItem = new DataItem();
			dataItem.Identifier = "faceImage";
			dataItem.MetaData.Add(new MetaDataItem("type", "JPG"));
			dataItem.Data = b64Image;

			MessageBodyItem messageBodyItem = new MessageBodyItem();
			messageBodyItem.Identifier = "faceImages";
			messageBodyItem.MetaData.Add(new MetaDataItem("captureCompete", "true"));
			messageBodyItem.DataItems = new List<DataItem>();
			messageBodyItem.DataItems.Add(dataItem);

			MessageBody messageBody = new MessageBody();
			messageBody.CaptureStepResults.Add(messageBodyItem);

			CloundRequest cloundRequest = new CloundRequest();
			cloundRequest.CaptureScriptResults.Add(messageBody);

			CloundResponse cloundResponse = SendRequest(SERVER_URL + CLOUD_ENROLL_URL, "POST", cloundRequest);
			// The reply must have exactly one script result, exactly one step, and at least one
			// data item.
			if (cloundResponse.CapturedDataProcessingResults.Count != 1 || cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults.Count != 1 || cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults[0].DataItems.Count == 0)
            {
                throw new Exception("Invalid server response.");
            }
            string result = null;
            bool templateGenerated = false;
            foreach (DataItem responseItem in cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults[0].DataItems)
            {
                if (responseItem.Identifier == "processingResult")
                {
                    // processingResult must carry exactly one metadata entry, named
                    // templateGenerated. ToUpper makes "true" and "True" both count.
                    if (responseItem.MetaData.Count != 1 || responseItem.MetaData[0].Name != "templateGenerated")
					{
						throw new Exception("Invalid server response.");
					}

					templateGenerated = responseItem.MetaData[0].Value.ToUpper() == "TRUE";
				}
                if (responseItem.Identifier == "faceTemplateRecord")
                {
                    // If several faceTemplateRecord items arrive, the last one wins.
                    result = responseItem.Data;
                }
            }
			// The whole loop runs before this check, so item order does not matter. A template
			// record alone is not enough to return it.
			if (!templateGenerated)
			{
				return null;
			}
			return result;
		}

		/// <summary>
		/// U1 marshals the bool as one byte for native callers. The template and the image travel
		/// in the same step, and the score comes back through the ref parameter.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool CloudMatch(string FTR, string b64Image, ref double score)
		{
			DataItem templateItem = new DataItem();
			templateItem.Identifier = "faceTemplateRecord";
			templateItem.MetaData.Add(new MetaDataItem("type", "FTR"));
			templateItem.Data = FTR;

			DataItem imageItem = new DataItem();
			imageItem.Identifier = "faceImage";
			imageItem.MetaData.Add(new MetaDataItem("type", "JPG"));
			imageItem.Data = b64Image;

			MessageBodyItem messageBodyItem = new MessageBodyItem();
			messageBodyItem.Identifier = "faceImages";
			messageBodyItem.MetaData.Add(new MetaDataItem("captureCompete", "true"));
			messageBodyItem.DataItems = new List<DataItem>();
			messageBodyItem.DataItems.Add(templateItem);
			messageBodyItem.DataItems.Add(imageItem);

			MessageBody messageBody = new MessageBody();
			messageBody.CaptureStepResults.Add(messageBodyItem);

			CloundRequest cloundRequest = new CloundRequest();
			cloundRequest.CaptureScriptResults.Add(messageBody);

			CloundResponse cloundResponse = SendRequest(SERVER_URL + CLOUD_MATCH_URL, "POST", cloundRequest);
			// The step must carry metadata. The first matchDecision found decides the result, and
			// if none is found the result is false.
			if (cloundResponse.CapturedDataProcessingResults.Count != 1 || cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults.Count != 1 || cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults[0].MetaData.Count == 0)
            {
                throw new Exception("Invalid server response.");
            }
            bool matched = false;
            foreach (MetaDataItem decisionItem in cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults[0].MetaData)
            {
                if (decisionItem.Name == "matchDecision")
                {
                    matched = (decisionItem.Value.ToUpper() == "TRUE");
                    break;
                }
            }
			bool hasScore = false;
			double matchScore = double.NaN;
			// The score comes from matchScore on faceImageResult items. Invariant culture means
			// "0.87" parses the same under any locale, and a value that will not parse throws.
			foreach (DataItem resultItem in cloundResponse.CapturedDataProcessingResults[0].CaptureStepResults[0].DataItems)
			{
				if (resultItem.Identifier == "faceImageResult")
				{
					// Empty metadata is tolerated only when the decision was negative.
					if (resultItem.MetaData.Count <= 0)
					{
						if (matched)
						{
							throw new Exception("Invalid server response.");
						}
					}
					else
					{
						foreach (MetaDataItem scoreItem in resultItem.MetaData)
						{
							if (scoreItem.Name == "matchScore")
							{
								if (!double.TryParse(scoreItem.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out matchScore))
								{
									throw new Exception("Invalid server response.");
								}
								hasScore = true;
							}
						}
						// With no matchScore seen, the score stays NaN.
						if (!hasScore)
						{
							matchScore = double.NaN;
						}
					}
				}
			}

			// A positive decision must come with a score; a negative one may not. For example,
			// matchDecision "false" with no faceImageResult returns false with score NaN.
			if (matched && !hasScore)
			{
				throw new Exception("Invalid server response.");
			}
			score = matchScore;
            return matched;
		}

		/// <summary>
		/// The request paths below are appended to this base address.
		/// </summary>
		private const string SERVER_URL = "https://biometric-server.example";
		private const string CLOUD_ENROLL_URL = "/Rest/rest/Users/SAMPLE/Authdata";
		private const string CLOUD_MATCH_URL = "/Rest/rest/Attempt/SAMPLE";

	}

}
