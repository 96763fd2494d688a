/*
 * Names the video-history reply and adds nothing to BaseResponse.
 */
using ZendeRia.Models.Base;

namespace ZendeRia.Models.Videos
{
    public class VideoHistoryResponse : BaseResponse
    {
    }
}
