// Stand-in for NGUI's TweenPosition: a UITweener that only keeps time.
public class TweenPosition : UITweener {
}
