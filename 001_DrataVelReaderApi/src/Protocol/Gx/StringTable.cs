// The code's hidden strings: the sources hold only their numbers. These helpers decode nothing;
// each answers with the number as text.

namespace DrataVel.Reader.Api.Protocol.Gx
{
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return id.ToString();
        }

        internal static T Get<T>(int id)
        {
            return (T)(object)id.ToString();
        }
    }

    internal static class Module
    {
        internal static string GetString(int id)
        {
            return id.ToString();
        }
    }

    internal static class ProtectedStrings
    {
        internal static string Get(int id)
        {
            return id.ToString();
        }
    }
}

namespace OpuluRHZetqXTdyf1L
{
    internal static class GCNd25CPRdC0yfPAAr
    {
        internal static string u5c3j55MfL(int id)
        {
            return id.ToString();
        }
    }
}
