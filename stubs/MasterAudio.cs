// Stand-in for Master Audio: only its namespace, which three scripts import and none calls.
namespace DarkTonic.MasterAudio;

internal class MasterAudio
{
}
