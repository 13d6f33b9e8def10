/// <summary>
/// One level goal. ProcessChecker returns true when its count changed; with fakeSwap it only
/// tests a trial swap.
/// </summary>
public interface IObjectiveChecker
{
    bool IsCompleted();
    bool ProcessChecker(bool fakeSwap = false);
}
