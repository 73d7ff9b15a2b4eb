// Stands in for RENMEREN, the web service of accounts, badges and product downloads, which cannot be
// reached here: its data are kept in renmeren.xml under the persistent folder (format in README.md), and
// the service is unreachable while that file is missing.
using System;
using System.Linq;
using System.Xml.Linq;

public class RENMEREN : Session
{
	public class Download
	{
		public string version;
		internal string url;
	}

	public RENMEREN() {
		file = StorePath("renmeren.xml");
	}

	// the downloads in the file's order, newest first
	public void ListVersions(Action<Download[]> callback) {
		Download[] downloads = Load().Root.Elements("download").Select(d =>
			new Download { version = (string)d.Attribute("version"), url = (string)d.Attribute("url") }).ToArray();
		if (downloads.Length > 0)
			callback(downloads);
	}

	public void GetDownloadUrl(Download download, Action<string> callback) {
		callback(download.url);
	}
}
