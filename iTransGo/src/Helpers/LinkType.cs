/*
 * Names link targets by kind; members take default values from zero, so their declared order fixes
 * each number.
 */
namespace iTransGo.Helpers
{
    public enum LinkType
    {
        Link_Home,
        Link_Product,
        Link_Help,
        Link_Support,
        Link_Purchase,
        Link_VersionFile,
        Link_Upgrade,
        Link_Reiboot,
        Link_Facebook,
        /// <summary>
        /// Separate 32-bit and 64-bit driver links let a caller pick one by system word size.
        /// </summary>
        Link_Driver32,
        Link_Driver64,
        Link_iCareFone,
        Link_iAnyGo,
        Link_iPhoneBackerUnlock
    }
}
