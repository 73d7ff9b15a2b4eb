using System.Xml.Linq;

// Signed in without a name; badges are kept for this session only.
public class GuestSession : Session
{
	public GuestSession() {
		user = new XElement("user");
	}
}
