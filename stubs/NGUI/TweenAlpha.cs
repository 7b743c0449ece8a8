// Stand-in for NGUI's TweenAlpha: a UITweener that only keeps time.
public class TweenAlpha : UITweener {
}
