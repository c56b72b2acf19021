/*
 * Unit tests for Pager<T> and NullableValueConverter, run without the app harness. They pin the
 * pager's default page size of 20 and show that paging stops at both ends rather than moving past
 * them.
 */
using System;
using System.Globalization;
using System.Linq;
using CYVOVAN.Mobile.ePOD.Utility;
using MvvmCross.Platform.Converters;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void PagerPagesWithinItsBounds()
        {
            // With 45 items the pages are 0–19, 20–39 and 40–44; the third NextPage call leaves
            // the last page in place.
            var pager = new Pager<int>(Enumerable.Range(0, 45).ToList());
            Assert.Equal(Enumerable.Range(0, 20), pager.PagedList);
            Assert.True(pager.NextEnabled);
            Assert.False(pager.PrevEnabled);

            pager.NextPage();
            Assert.Equal(Enumerable.Range(20, 20), pager.PagedList);
            Assert.True(pager.NextEnabled && pager.PrevEnabled);
            pager.NextPage();
            pager.NextPage();
            Assert.Equal(Enumerable.Range(40, 5), pager.PagedList);
            Assert.False(pager.NextEnabled);

            pager.SetPage(0);
            // PreviousPage on page 0 stays on page 0.
            pager.PreviousPage();
            Assert.Equal(Enumerable.Range(0, 20), pager.PagedList);
            Assert.False(pager.PrevEnabled);
        }

        [Fact]
        public void APagerOfOnePageHasNoNext()
        {
            // A page size of 0 falls back to 20, so 7 items fit on one page.
            var pager = new Pager<int>(Enumerable.Range(0, 7).ToList(), 0);
            Assert.Equal(20, pager.PageSize);
            Assert.Equal(7, pager.PagedList.Count);
            Assert.False(pager.NextEnabled);
        }

        [Fact]
        public void NullableValueConverterShowsNullAsEmpty()
        {
            var type = typeof(Tools).Assembly.GetType("CYVOVAN.Mobile.ePOD.ValueConverters.NullableValueConverter");
            // Passing true lets Activator use a non-public constructor. Null converts to an empty
            // string; 42 passes through unchanged as an int even though string is the target type.
            var converter = (IMvxValueConverter)Activator.CreateInstance(type, true);
            Assert.Equal("", converter.Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(42, converter.Convert(42, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }
}
