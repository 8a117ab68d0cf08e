/*
 * Shared Facebook SDK definitions: a platform list, callback delegate types, HTTP verbs, constants
 * for app event parameter names, and result interfaces that extend IResult.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Internal, so it is visible only inside its own assembly.
    /// </summary>
    internal enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }

    // These are the methods the library exposes for delegate callbacks
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }


    // These are the parameter names for app events for
    // easy access and less chance of error
    public static class AppEventParameterName
    {
        /// <summary>
        /// Each value is the member name in snake case with an fb_ prefix, so MaxRatingValue maps
        /// to fb_max_rating_value.
        /// </summary>
        public const string ContentID = "fb_content_id";
        public const string ContentType = "fb_content_type";
        public const string Currency = "fb_currency";
        public const string Description = "fb_description";
        public const string Level = "fb_level";
        public const string MaxRatingValue = "fb_max_rating_value";
        public const string NumItems = "fb_num_items";
        public const string PaymentInfoAvailable = "fb_payment_info_available";
        public const string RegistrationMethod = "fb_registration_method";
        public const string SearchString = "fb_search_string";
        public const string Success = "fb_success";
    }

    // These are the interfaces that will be implemented by the Facebook Results
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Each result interface adds typed fields on top of IResult. This one carries the
        /// refreshed AccessToken.
        /// </summary>
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        /// <summary>
        /// A loose map from string to object, so callers must check the type of each value.
        /// </summary>
        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }
}
