/// <summary>
/// Messenger setting for whether a listener is required. The first value, 0, is the default.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
