/// <summary>
/// Listener callbacks for alert button clicks and web page start and finish, each taking a string.
/// </summary>
public interface IAlertViewListener
{
    void onAlertButtonClicked(string s);
    void onAlertNegativeButtonClicked(string s);
}

public interface IWebViewListener
{

    void onPageStarted(string s);
    void onPageFinished(string s);

}
