/*
 * Quest states are numbered NONE 0, ACHIEVED 1 and REWARDED 2.
 */
using PriveLio;
using ProtoBuf;

namespace PriveLio.Quest
{
	public enum STATE
	{
		NONE,
		ACHIEVED,
		REWARDED
	}
}
