/*
 * Names the states of the connect page, numbered from zero in declared order.
 */
namespace iTransGo.ViewModels
{
    public enum ConnectPageStatus
    {
        connect,
        selectdata,
        selectdataloading,
        transferring
    }
}
