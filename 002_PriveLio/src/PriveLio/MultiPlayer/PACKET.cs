/*
 * Multiplayer packet kinds start at READY = 1, so PLAY is 2 and REMATCH is 5. The value 0 matches
 * no member.
 */
using PriveLio;
using GooglePlayGames;
using ProtoBuf;

namespace PriveLio.MultiPlayer
{
	public enum PACKET
	{
		READY = 1,
		PLAY,
		FIN,
		REQFIN,
		REMATCH
	}
}
