/*
 * Turns an API error model into an exception. The model's ErrorMessage becomes the base message,
 * and its other fields are copied into read-only properties. The formatted text pairs MessageText
 * with ErrorCode, for example "Not found (E42)".
 */
using System;

namespace galvato.MicrosoftOfficeAddin.Exceptions
{
	public class PlatformApiException : ApiException
	{
		public PlatformApiException(ApiClients.PlatformApiExceptionModel model)
			: base(model.ErrorMessage)
		{
			this.ErrorCode = model.ErrorCode;
			this.MessageText = model.MessageText;
			this.Status = model.Status;
			this.TraceId = model.TraceId;
			this.Version = model.Version;
		}

		public string ErrorCode
		{
			get;
		}

		public string MessageText
		{
			get;
		}

		public int Status
		{
			get;
		}

		public string TraceId
		{
			get;
		}

		public string Version
		{
			get;
		}

		public override string GetFormattedMessageText()
		{
			return $"{this.MessageText} ({this.ErrorCode})";
		}
	}
}
