/*
 * Builds a YouTube thumbnail image address from an embed link. It returns an empty string when the
 * link does not match or when matching throws, logging the exception in that case.
 */
using ZendeRia.Logger;
using System;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ZendeRia.Utilities
{
    public static class Helper
    {
        public static string GetYouTubeThumbnail(string url)
        {
            try
            {
                // The ID must be followed by ?, / or the end of the string. For an embed path
                // ending in abc_1-2?rel=0, the capture is abc_1-2, which is placed between
                // YOUTUBE_IMG_BASE_URL and YOUTUBE_MQ_DEFAULT.
                var pattern = @"youtube\.com/embed/([a-zA-Z0-9_-]+)(?:\?|/|$)";

                var match = Regex.Match(url, pattern);

                if (match.Success)
                {
                    var videoId = match.Groups[1].Value;
                    return Constants.YOUTUBE_IMG_BASE_URL + videoId + Constants.YOUTUBE_MQ_DEFAULT;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(nameof(Helper), MethodInfo.GetCurrentMethod().Name, ex);
            }
            return string.Empty;
        }
    }
}
