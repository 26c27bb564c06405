/// <summary>
/// The bag list: it snaps like ScrollSnapRect, but each page change raises scrollBagEvent.
/// </summary>
public class ScrollSnapRectBag : ScrollSnapRect {

	public static ScrollBagEvent scrollBagEvent = new ScrollBagEvent();

	protected override void OnPageChanged(int index) {
		scrollBagEvent.Invoke(index);
	}
}
