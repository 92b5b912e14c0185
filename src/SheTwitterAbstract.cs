/*
 * Declares the Twitter operations the game uses: login state, listening, fetching home and user
 * timelines, and posting with or without an image. Results come back through callbacks.
 * SheTwitterDefault implements each operation as an empty body that never calls its callbacks, and
 * reports itself as logged in.
 */
using System;
using RenvaTra.ChainReactions;

public abstract class SheTwitterAbstract
{
    protected const string CONSUMER_KEY = "YOUR_CONSUMER_KEY";
    protected const string CONSUMER_SECRET = "YOUR_CONSUMER_SECRET";
    public abstract bool IsLoggedIn { get; }
    public abstract void Initialize();
    public abstract void StartListening();
    public abstract void StopListening();
    public abstract void Login(System.Action onFinish, System.Action onFail);
    public abstract void Logout();
    public abstract void GetHomeTimelinePosts(System.Action<string[]> result);
    public abstract void GetUserTimelinePosts(System.Action<string[]> result);
    /// <param name="message">Message.</param>
    /// <param name="onFinish">Callback is object because it can be object ID (Android) or url (iOS)</param>
    public abstract void Post(string message, System.Action<object> onFinish, System.Action onFail);
    /// <param name="message">Message.</param>
    /// <param name="onFinish">Callback is object because it can be object ID (Android) or url (iOS)</param>
    public abstract void Post(string message, System.Action<object> onFinish, System.Action onFail, string pathToImage);
}

public class SheTwitterDefault : SheTwitterAbstract
{
    public const int NUMBER_OF_PREVIOUS_POSTS = 10;
    public SheTwitterDefault() { }
    public override void Initialize() { }
    public override void StartListening() { }
    public override void StopListening() { }
    /// <summary>
    /// Neither onFinish nor onFail is ever called, so a caller that waits on one of them to
    /// continue will not continue.
    /// </summary>
    public override void Login(System.Action onFinish, System.Action onFail) { }
    public override void Logout() { }
    public override void Post(string message, System.Action<object> onFinish, System.Action onFail) { }
    public override void Post(string message, System.Action<object> onFinish, System.Action onFail, string pathToImage) { }
    /// <summary>
    /// The result callback is never invoked, so no post arrays are delivered from either timeline.
    /// </summary>
    public override void GetHomeTimelinePosts(System.Action<string[]> result) { }
    public override void GetUserTimelinePosts(System.Action<string[]> result) { }
    /// <summary>
    /// Always true, so callers that check login before posting go straight on to the empty Post.
    /// </summary>
    public override bool IsLoggedIn {
        get {
            return true;
        }
    }
}
