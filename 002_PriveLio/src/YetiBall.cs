/// <summary>
/// Keeps a shared static count of yeti balls currently enabled.
/// </summary>
public class YetiBall : Block {
	public static int TotalCount {
		get ; private set;
	}

	private void OnEnable() {
		YetiBall.TotalCount++;
	}
	private void OnDisable() {
		YetiBall.TotalCount--;
	}
}
