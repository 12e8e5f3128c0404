using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Core.Services.DocumentConverter
{
	public class HtmlToPdfInfo
	{
		public string HtmlFilePath { get; set; }
		public string BaseDirectory { get; set; }
		public string PdfFilePath { get; set; }
		public List<FileData> ImageAttachments { get; set; } = new List<FileData>();
	}

	public class DocumentConverterResult
	{
		public bool IsSuccessFul { get; set; }
		public string Path { get; set; }
		public string ErrorMessage { get; set; }
	}

	/// <summary>
	/// No HTML renderer stands on this machine, so a conversion reports that PDF output is not
	/// available.
	/// </summary>
	public class DocumentConverterService : IDocumentConverterService
	{
		public Task<DocumentConverterResult> ConvertHtmlToPdfAsync(HtmlToPdfInfo htmlToPdfInfo)
		{
			return Task.FromResult(new DocumentConverterResult
			{
				IsSuccessFul = false,
				ErrorMessage = "PDF conversion is not available."
			});
		}
	}
}
