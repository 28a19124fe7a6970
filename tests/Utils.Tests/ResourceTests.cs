/*
 * Checks two English texts in Resource and that its 13 public static string properties all load
 * non-null.
 */
using System.Linq;
using System.Reflection;
using Utils.Properties;
using Xunit;

namespace Utils.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void TheTextsComeFromTheShippedResources()
        {
            Assert.Equal("Error", Resource.Error);
            Assert.Equal("Important Message", Resource.UnhandledException);
            // Reflection reads every public static string property, so adding or removing a text
            // changes the expected count.
            var texts = typeof(Resource).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).Select(p => (string)p.GetValue(null)).ToArray();
            Assert.Equal(13, texts.Length);
            Assert.DoesNotContain(null, texts);
        }
    }
}
