using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using UnityEngine;

// Writes the signed-in user's earned badges to a PDF under the persistent folder and opens it
public class PDFGeneration : MonoBehaviour
{
	// DejaVu Sans is found among the system's fonts. WinAnsi text in uncompressed content streams keeps
	// the words readable in the file: each line is a "(text) Tj" in Latin-1.
	const string fontFamily = "DejaVu Sans";
	const double margin = 50;

	private PdfDocument document;
	private XGraphics page;
	private double y;

	public void GeneratePDF()
	{
		XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.WinAnsi);
		XFont titleFont = new XFont(fontFamily, 16, XFontStyle.Bold, options);
		XFont nameFont = new XFont(fontFamily, 12, XFontStyle.Bold, options);
		XFont textFont = new XFont(fontFamily, 10, XFontStyle.Regular, options);

		document = new PdfDocument();
		document.Options.CompressContentStreams = false;
		page = null;

		string fullName = Session.current.GetUserFullName();
		if (fullName == string.Empty)
		{
			fullName = "Guest";
		}
		WriteLine(fullName + "'s Badges", titleFont);
		foreach (Achievement a in Session.current.GetAchievements().Where(ach => ach.passed))
		{
			WriteLine(a.name.Trim(), nameFont);
			WriteLine(a.description, textFont);
		}

		string path = Path.Combine(Application.persistentDataPath, "Badges.pdf");
		document.Save(path);
		Application.OpenURL(path);
	}

	private void WriteLine(string text, XFont font)
	{
		if (page == null || y + font.Height > page.PageSize.Height - margin)
		{
			page = XGraphics.FromPdfPage(document.AddPage());
			y = margin;
		}
		page.DrawString(text, font, XBrushes.Black, margin, y, XStringFormats.TopLeft);
		y += font.Height * 1.5;
	}
}
