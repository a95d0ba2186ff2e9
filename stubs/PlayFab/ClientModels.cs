// Stand-in for the PlayFab SDK's result and error types (PlayFab.ClientModels and PlayFab), as the
// game reads them from the project's PlayFabManager: plain data classes, filled by the in-memory
// PlayFabManager stand-in.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginResult
    {
        public string PlayFabId;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class LinkFacebookAccountResult
    {
    }
}

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }
}
