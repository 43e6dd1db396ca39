// Stand-in for the Tenjin attribution SDK: Connect prints itself with the API key.
using UnityEngine;

public class BaseTenjin
{
    internal string apiKey;

    public void Connect() => Debug.Log("[Tenjin] Connect " + apiKey);
}

public static class Tenjin
{
    public static BaseTenjin getInstance(string apiKey) => new BaseTenjin { apiKey = apiKey };
}
