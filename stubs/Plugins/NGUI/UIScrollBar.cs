// Stand-in for NGUI: UIScrollBar, a progress bar that shows and sets a scroll view's position.
public class UIScrollBar : UIProgressBar
{
}
