/*
 * Declares the status callback, the POS and work state enums and the two start delegates used by
 * the data relay screens; no logic lives here.
 */
namespace Jalmevik.Forest.WinPuma
{
    /// <summary>
    /// 数据中转状态回调接口
    /// </summary>
    interface ISplashBox
    {
        void SetStatus(string text);
        void ShowError(string text);
    }

    /// <summary>
    /// POS机的状态
    /// </summary>
    enum PosState
    {
        NoConnect,
        HostConnectError,
        DatabaseConnectError,
        DatabaseExecuteError,
        OK,
        OnLine
    }

    /// <summary>
    /// Receives the box through which status text and errors are reported.
    /// </summary>
    delegate void SplashStart(ISplashBox startbox);

    delegate void WorkStart(object state);

    enum WorkStatus
    {
        NoConnect,
        Waiting,
        Working,
        Error,
        Aborted,
        OK
    }
}
