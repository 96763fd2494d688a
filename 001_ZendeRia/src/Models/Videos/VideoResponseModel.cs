/*
 * Describes one video as returned in JSON, with a thumbnail address worked out on read rather than
 * stored.
 */
using ZendeRia.Utilities;
using Newtonsoft.Json;

namespace ZendeRia.Models.Videos
{
    public class VideoResponseModel
    {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("url")] 
    public string Url { get; set; }

        /// <summary>
        /// JsonIgnore keeps ThumbnailUrl out of both reading and writing. For Youtube it is derived
        /// from Url on each access, and otherwise it is the fixed default_thumbnail.png, so set Url
        /// and Type before reading it.
        /// </summary>
        [JsonIgnore]
        public string ThumbnailUrl
        {
            get
            {
                if (Type == VideoType.Youtube)
                {
                    return Helper.GetYouTubeThumbnail(Url);
                }

                return "default_thumbnail.png";
            }
        }

    [JsonProperty("type")]
    public VideoType Type { get; set; }

    [JsonProperty("isFeatured")]
    public bool IsFeatured { get; set; }

    [JsonProperty("isWatched")]
    public bool IsWatched { get; set; }

    [JsonProperty("isFavourite")]
    public bool IsFavourite { get; set; }
    }
}
