using System.Text;
using ServiceStack;
using Xunit;

// Settings, local documents and the registry are shared by the whole machine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OfficeCommon.Tests
{
    static class Jsv
    {
        // The reverse of ToJsvEncForUrl, as the wsdd: helper reads a field.
        public static T Decode<T>(string field)
        {
            return Encoding.UTF8.GetString(field.FromBase64UrlSafe()).FromJsv<T>();
        }
    }
}
