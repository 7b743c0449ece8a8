// Stand-in for NGUI's TweenRotation: a UITweener that only keeps time.
public class TweenRotation : UITweener {
}
