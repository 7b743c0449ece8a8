// Stand-in for NGUI's TweenScale: a UITweener that only keeps time.
public class TweenScale : UITweener {
}
