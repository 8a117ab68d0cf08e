/*
 * Lookup contracts: get a row by string, then a cell by column.
 */
namespace GoogleFu
{
    public interface IGoogleFuRow
    {
        string GetStringData(string in_colID);
    }

    public interface IGoogleFuDB
    {
        IGoogleFuRow GetGenRow(string in_rowString);
    }
}
