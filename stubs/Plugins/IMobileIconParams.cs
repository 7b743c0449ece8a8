// Stand-in for the i-mobile ad SDK's icon ad settings.
public class IMobileIconParams {
	public int iconNumber = 4;
	public bool iconTitleEnable = true;
}
