using System.Collections.Generic;
using GaldeDex.Model;
using Xunit;

namespace GaldeDex.Tests
{
    public class ExpressionUtilsTests
    {
        [Fact]
        public void SelectionChangeIsAnnouncedUnderTheNameTakenFromTheProperty()
        {
            var item = new SelectableItem<SelectableItem<SearchItem>>();
            var raised = new List<string>();
            item.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            item.IsSelected = true;

            Assert.Equal(new[] { item.IsSelectedPropertyName }, raised);
            Assert.Equal("Model", ExpressionUtils.GetPropertyName<SelectableItem<SearchItem>>(x => x.Model));
        }
    }
}
