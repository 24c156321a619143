/*
 * Uses reflection to check that every string resource resolves to non-empty text and that there
 * are exactly 66 of them, then spot-checks two values.
 */
using System.Reflection;
using EVBERO.Properties;
using Xunit;

namespace Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryDeclaredStringIsServed()
        {
            // The generated resource properties are internal and static, hence NonPublic.
            // Properties that are not strings, such as the resource manager, are skipped below.
            PropertyInfo[] strings = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic);
            int count = 0;
            foreach (PropertyInfo p in strings)
            {
                if (p.PropertyType != typeof(string)) continue;
                Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.Name);
                count++;
            }
            Assert.Equal(66, count);
            Assert.Equal("Failed to activate license.", Resources.IDErr_ActivationFailed);
            Assert.Equal("Textiles -> Lady's Grids", Resources.IDS_Tex_LadiesGrids);
        }
    }
}
