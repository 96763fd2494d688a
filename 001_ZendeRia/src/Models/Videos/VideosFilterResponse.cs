/*
 * Carries the option lists for the video filters, each a list of small id-and-name or name-only
 * records bound from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZendeRia.Models.Videos
{
    public class VideosFilterResponse
    {
        [JsonProperty("businessSegments")]
        public List<BusinessSegment> BusinessSegments { get; set; }

        [JsonProperty("productTypes")]
        public List<ProductType> ProductTypes { get; set; }

        [JsonProperty("roles")]
        public List<Roles> Roles { get; set; }

        /// <summary>
        /// The key is spelled categorys, and the JSON must use that spelling for the list to bind.
        /// </summary>
        [JsonProperty("categorys")]
        public List<Category> Categorys { get; set; }

        [JsonProperty("errorCodes")]
        public List<ErrorCode> ErrorCodes { get; set; }

        [JsonProperty("productModels")]
        public List<ProductModel> ProductModels { get; set; }

    }

    /// <summary>
    /// Roles alone has a nullable Id, so an option without an id is read as null, not zero.
    /// </summary>
    public class Roles
    {
        [JsonProperty("id")]
        public int? Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class BusinessSegment
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class Category
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// ErrorCode and ProductModel have only a name. This matches VideoDTO, which takes errorCode
    /// and productModel as single strings rather than id lists.
    /// </summary>
    public class ErrorCode
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class ProductModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class ProductType
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
