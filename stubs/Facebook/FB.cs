// Stand-in for the Facebook.Unity package (the Facebook SDK: sign-in, Graph queries, app events):
// no network. FB.Init calls back at once and sets IsInitialized. Nobody is logged in, and
// LogInWithReadPermissions answers cancelled, unless a test has called FB.SetTestUser; then the
// login succeeds and AccessToken.CurrentAccessToken holds that user's token. FB.API answers "me"
// (the user's id and name) and "me/picture" (a "data" dictionary with the picture's "url") for the
// logged-in user. LogOut logs out. App events and purchases are kept, in order, in FB.LoggedEvents.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }

        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }
    }

    /// <summary>One call of FB.LogAppEvent or FB.LogPurchase, as FB.LoggedEvents keeps it.</summary>
    public class FacebookLoggedEvent
    {
        /// <summary>The event's name; "fb_mobile_purchase" for FB.LogPurchase.</summary>
        public string Name { get; private set; }
        /// <summary>valueToSum of LogAppEvent, or the amount of LogPurchase.</summary>
        public float? Value { get; private set; }
        public Dictionary<string, object> Parameters { get; private set; }

        internal FacebookLoggedEvent(string name, float? value, Dictionary<string, object> parameters)
        {
            Name = name;
            Value = value;
            Parameters = parameters;
        }
    }

    public static class FB
    {
        private static string testUserName;
        private static string testUserPicture;
        private static readonly List<FacebookLoggedEvent> loggedEvents = new List<FacebookLoggedEvent>();
        // The names of the users who have logged in, by user id.
        private static readonly Dictionary<string, string> namesById = new Dictionary<string, string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>Every LogAppEvent and LogPurchase call, in order.</summary>
        public static IReadOnlyList<FacebookLoggedEvent> LoggedEvents
        {
            get { return loggedEvents; }
        }

        /// <summary>
        /// Test switch: the user that the next logins sign in as, with the address FB.API gives for
        /// their picture. A null name takes the user away again (later logins answer cancelled; a
        /// session already open stays open until LogOut). Only tests call it.
        /// </summary>
        public static void SetTestUser(string name, string pictureUrl)
        {
            testUserName = name;
            testUserPicture = pictureUrl;
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result;
            if (!IsInitialized)
            {
                result = Result.Failed("FB.Init has not been called.");
            }
            else if (testUserName == null)
            {
                result = Result.UserCancelled();
            }
            else
            {
                string userId = UserIdOf(testUserName);
                AccessToken.CurrentAccessToken = new AccessToken("stand-in-token-" + userId, userId);
                result = new Result(new Dictionary<string, object>
                {
                    { "access_token", AccessToken.CurrentAccessToken.TokenString },
                    { "user_id", userId }
                });
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result = AnswerQuery(query ?? "", method);
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            loggedEvents.Add(new FacebookLoggedEvent(logEvent, valueToSum, parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            loggedEvents.Add(new FacebookLoggedEvent("fb_mobile_purchase", logPurchase, parameters));
        }

        private static Result AnswerQuery(string query, HttpMethod method)
        {
            if (!IsInitialized)
            {
                return Result.Failed("FB.Init has not been called.");
            }
            AccessToken token = AccessToken.CurrentAccessToken;
            if (token == null)
            {
                return Result.Failed("An active access token must be used to query information about the current user.");
            }
            if (method != HttpMethod.GET)
            {
                return Result.Failed("Only GET queries are answered here.");
            }

            string path = query.TrimStart('/');
            string parameters = "";
            int mark = path.IndexOf('?');
            if (mark >= 0)
            {
                parameters = path.Substring(mark + 1);
                path = path.Substring(0, mark);
            }
            path = path.TrimEnd('/');

            if (path == "me")
            {
                var answer = new Dictionary<string, object> { { "id", token.UserId } };
                string fields = Parameter(parameters, "fields");
                if (fields == null || Array.IndexOf(fields.Split(','), "name") >= 0)
                {
                    // The name of the user who logged in, also after the test user was taken away.
                    answer["name"] = NameOf(token.UserId);
                }
                return new Result(answer);
            }
            if (path == "me/picture")
            {
                var picture = new Dictionary<string, object>
                {
                    { "url", testUserName != null && UserIdOf(testUserName) == token.UserId ? testUserPicture : null }
                };
                return new Result(new Dictionary<string, object> { { "data", picture } });
            }
            return Result.Failed("Unknown query: " + query);
        }

        private static string UserIdOf(string name)
        {
            // The same name always gives the same id (and so the same token).
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(name));
            string id = (BitConverter.ToUInt64(hash, 0) % 9000000000000000UL + 1000000000000000UL).ToString();
            namesById[id] = name;
            return id;
        }

        private static string NameOf(string userId)
        {
            string name;
            return namesById.TryGetValue(userId, out name) ? name : "";
        }

        private static string Parameter(string parameters, string key)
        {
            foreach (string pair in parameters.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0 && pair.Substring(0, equals) == key)
                {
                    return Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
            }
            return null;
        }
    }

    internal sealed class Result : ILoginResult, IGraphResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public bool Cancelled { get; private set; }
        public AccessToken AccessToken { get; private set; }

        internal Result(Dictionary<string, object> answer)
        {
            ResultDictionary = answer;
            AccessToken = AccessToken.CurrentAccessToken;
        }

        internal static Result Failed(string error)
        {
            return new Result(new Dictionary<string, object> { { "error", error } }) { Error = error, AccessToken = null };
        }

        internal static Result UserCancelled()
        {
            return new Result(new Dictionary<string, object> { { "cancelled", true } }) { Cancelled = true, AccessToken = null };
        }
    }
}
