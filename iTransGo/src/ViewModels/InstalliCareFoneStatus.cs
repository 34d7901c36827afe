/*
 * Names install progress states, numbered from 1 so that zero matches none.
 */
using iTransGo.Helpers;

namespace iTransGo.ViewModels
{
    public enum InstalliCareFoneStatus
    {
        begininstall = 1,   //安装前准备
        installing,         //正在安装
        installsuccess,     //安装成功
        installfailed,      //安装失败
    }
}
