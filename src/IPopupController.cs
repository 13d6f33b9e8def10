/// <summary>
/// A popup that GameMessageManager shows, hides and passes the back key and messages to. OnShow
/// and OnHide return how long their animation takes.
/// </summary>
public interface IPopupController {
	float OnShow();
	float OnHide();
	bool OnBack();
	void OnMessage(string message, string data);
}
