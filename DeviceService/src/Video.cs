namespace DeviceService
{
    /// <summary>
    /// A track of media type 2.
    /// </summary>
    public class Video : Media
    {
        public unsafe Video(tractInfo* param, int paramPlayListPos, int paramTrackListPos)
            : base(param, paramPlayListPos, paramTrackListPos)
        {
        }
    }
}
