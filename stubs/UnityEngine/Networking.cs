// Stand-in for the Unity engine's networking namespace; the scripts import it and make their
// requests with WWW.
namespace UnityEngine.Networking
{
	public class UnityWebRequest { }
}
