using Xunit;

namespace Tests.Util
{
    // THING-1: a category knows its children and names itself with its parent.
    public class ThingCategoryItemTests
    {
        [Fact]
        public void ChildJoinsParentAndTakesItsName()
        {
            ThingCategoryItem flowers = new ThingCategoryItem("花艺", 1);
            // Setting Parent adds the child to the parent's Childs.
            ThingCategoryItem roses = new ThingCategoryItem("玫瑰", 12) { Parent = flowers };

            Assert.Same(roses, Assert.Single(flowers.Childs));
            // WholeName joins the parent's name and the child's with a space. A root gives just
            // its own name.
            Assert.Equal("花艺 玫瑰", roses.WholeName);
            Assert.Equal("花艺", flowers.WholeName);
        }
    }
}
