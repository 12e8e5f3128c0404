/*
 * Converts an HTML file to PDF by running the wkhtmltopdf command-line tool, and returns the
 * outcome as a DocumentConverterResult instead of throwing. Image attachments are first copied
 * into the base directory under their own names, overwriting same-named files, so that bare file
 * names in the HTML resolve. A file already at that spot is not copied onto itself. On a non-zero
 * exit code, the tool's stderr is returned with the code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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
	/// Renders the report's HTML into a PDF at PdfFilePath with wkhtmltopdf (a WebKit renderer, as a phone's web view
	/// would draw it). The images the HTML names by file name are put beside it in BaseDirectory first.
	/// </summary>
	public class DocumentConverterService : IDocumentConverterService
	{
		public async Task<DocumentConverterResult> ConvertHtmlToPdfAsync(HtmlToPdfInfo htmlToPdfInfo)
		{
			try
			{
				foreach (var image in htmlToPdfInfo.ImageAttachments)
				{
					var besideHtml = Path.Combine(htmlToPdfInfo.BaseDirectory, image.Name);
					if (Path.GetFullPath(image.Path) != Path.GetFullPath(besideHtml))
					{
						File.Copy(image.Path, besideHtml, true);
					}
				}

				var start = new ProcessStartInfo("wkhtmltopdf")
				{
					ArgumentList = { "--quiet", "--encoding", "utf-8", "--enable-local-file-access", htmlToPdfInfo.HtmlFilePath, htmlToPdfInfo.PdfFilePath },
					WorkingDirectory = htmlToPdfInfo.BaseDirectory,
					RedirectStandardError = true,
					UseShellExecute = false
				};
				// Runs the tool's Qt layer without a display, so conversion works on machines that
				// have no window system.
				start.Environment["QT_QPA_PLATFORM"] = "offscreen";
				using (var process = Process.Start(start))
				{
					// Stderr is read to the end before waiting for exit, so a full pipe buffer
					// cannot stall the child process.
					var error = await process.StandardError.ReadToEndAsync();
					await process.WaitForExitAsync();
					return process.ExitCode == 0
						? new DocumentConverterResult { IsSuccessFul = true, Path = htmlToPdfInfo.PdfFilePath }
						: new DocumentConverterResult { IsSuccessFul = false, ErrorMessage = $"wkhtmltopdf exited with {process.ExitCode}: {error}" };
				}
			}
			catch (Exception e)
			{
				return new DocumentConverterResult { IsSuccessFul = false, ErrorMessage = e.Message };
			}
		}
	}
}
