// The single reward helper; CheckPointMgt only fetches it.
public class RewardHelper {
	private static RewardHelper instance;

	public static RewardHelper getInstance() {
		if (instance == null) {
			instance = new RewardHelper();
		}
		return instance;
	}
}
