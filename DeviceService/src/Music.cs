namespace DeviceService
{
    /// <summary>
    /// A track of media type 1.
    /// </summary>
    public class Music : Media
    {
        public unsafe Music(tractInfo* param, int paramPlayListPos, int paramTrackListPos)
            : base(param, paramPlayListPos, paramTrackListPos)
        {
        }
    }
}
