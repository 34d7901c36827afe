namespace iTransGo.ViewModels
{
    /// <summary>
    /// Every value is explicit and sequential from 0 to 9; Initialize is the default.
    /// </summary>
    public enum iTunesRepairState
    {
        Initialize = 0,         //初始状态
        StartDownload = 1,      //开始下载
        Downloading = 2,        //正在下载
        DownloadTimeOut = 3,    //下载超时
        DownloadFinished = 4,   //下载完成
        DownloadStop = 5,       //下载取消
        StartInstall = 6,       //开始安装
        Installing = 7,         //正在安装
        InstallSucceed = 8,     //安装成功
        InstallFailed = 9       //安装失败
    }
}
