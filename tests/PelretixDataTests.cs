/*
 * Checks AnchorMatrix layouts by summing every cell of the returned jagged array, which gives the
 * number of anchors in each layout.
 */
using System.Linq;
using PELRETIX.Data;
using Xunit;

namespace PELMEREX.Tests
{
    public class PelretixDataTests
    {
        static int Count(int[][] m) { return m.Sum(row => row.Sum()); }

        [Fact]
        public void LayoutsAToGGiveTheirAnchorCountsAndAnUnknownNameGivesA()
        {
            AnchorMatrix matrix = new AnchorMatrix();
            // Layouts A to G sum to 1, 2, 4, 3, 6, 8 and 9, and the unknown name X must return the
            // same matrix as A.
            Assert.Equal(new[] { 1, 2, 4, 3, 6, 8, 9 }, "ABCDEFG".Select(n => Count(matrix.getMatrix(n.ToString(), ""))));
            Assert.Equal(matrix.getMatrix("A", ""), matrix.getMatrix("X", ""));
        }

        [Fact]
        public void SlottedGroupIsAddedOnlyWhenSlottedIsSet()
        {
            AnchorMatrix matrix = new AnchorMatrix();
            Assert.Equal(2, Count(matrix.getMatrix("B", "B1")));
            matrix.slotted = true;
            // With slotted set, row 1 of layout B with group B1 becomes 3, 0, 1.
            Assert.Equal(new[] { 3, 0, 1 }, matrix.getMatrix("B", "B1")[1]);
        }
    }
}
