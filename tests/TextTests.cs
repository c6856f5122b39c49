/*
 * Checks the string, row and word helpers that run without a database: removing tashkeel and
 * non-Arabic marks, cutting Taraf and Matn out of slash-numbered markers, and the row, array,
 * word-table and Word extensions. Each test compares the output for a fixed input with the
 * expected string or rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataEntityLayer;
using Xunit;

namespace DataAccessLayer.Tests
{
    /// <summary>The jobs that need no database: Arabic text, Taraf and Matn, row and word helpers.</summary>
    public class TextTests
    {
        [Fact]
        public void ArabicText_Cleanup()
        {
            // Tashkeel, Latin letters and digits go, the whitespace run becomes one space, and the
            // ends are trimmed.
            Assert.Equal("قال نعم", "قَالَ  \r\n نعم x1".RemoveAll_ExceptArabicChars());
            Assert.Equal("قال", " قَالَ ".RemoveTshkeel());
            Assert.Equal("قَالَ نعم", "$1 قَالَ L5 نعم".RemoveTarmeez_LeaveTashkeel());
        }

        [Fact]
        public void ArabicText_RemoveTarmeez_RangesAndMarkers()
        {
            // Range markers (M2:5, M3 - 4), slash numbers and *E vanish, leaving single spaces
            // between the letters.
            Assert.Equal("أ ب ج د", "أ M2:5 ب M3 - 4 ج /12x د*E".RemoveTarmeez_LeaveTashkeel());
        }

        [Fact]
        public void ArabicText_TarafAndMatn()
        {
            // In this input Taraf is the text after /20 up to the first /27, and Matn is the
            // trimmed text after that marker up to the next one.
            const string Hadith = "حدثنا مالك /20إنما الأعمال/27 بالنيات/27 /27";
            Assert.Equal("إنما الأعمال", Hadith.GetTaraf());
            Assert.Equal("بالنيات", Hadith.GetMatn());
            Assert.Equal("", "حدثنا مالك".GetTaraf());
        }

        [Fact]
        public void Extensions_RowAndWordHelpers()
        {
            var Rows = new DS_Main.RawyDataTable();
            DS_Main.RawyRow Row = Rows.NewRawyRow();
            Row.TryParse("الزهري", "Shohra");
            // TryParse ignores DBNull and null, so the first value stays.
            Row.TryParse(DBNull.Value, "Shohra");
            Row.TryParse(null, "Shohra");
            Assert.Equal("الزهري", Row["Shohra"]);
            DS_Main.RawyRow[] Array = { Row, Row };
            Array.Clear();
            Assert.Equal(new DS_Main.RawyRow[] { null, null }, Array);

            var Words = new DS_Main.HadithOrPageWordsDataTable();
            foreach (int Block in new[] { 1, 2, 3 }) Words.Rows.Add(Block);
            // AcceptChanges makes the rows Unchanged, so deleting them marks them Deleted instead
            // of removing them.
            Words.AcceptChanges();
            // Only block 2 survives, so DeleteBlocks deletes the blocks outside the given set.
            Words.DeleteBlocks(new HashSet<int> { 2 });
            Assert.Equal(new[] { 2 }, Words.Where(w => w.RowState != System.Data.DataRowState.Deleted).Select(w => w.BlockID));

            // True when any Word has Frequency 0, as the default new Word() does; an empty array
            // gives false.
            Assert.True(new[] { new Word { Frequency = 3 }, new Word() }.HasZeroFrequency());
            Assert.False(new[] { new Word { Frequency = 3 } }.HasZeroFrequency());
            Assert.False(new Word[0].HasZeroFrequency());
            Assert.Equal("ابنشهاب", "ابن_شهاب".RemoveUnderScore());
        }
    }
}
