/*
 * Maps CSV fields to decimal with the project's ToDecimal extension, and writes decimals as their
 * Geld0 text with every "." removed.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using Utilities.Extension;

namespace Utilities;

public class CsvDecimalConverter : DefaultTypeConverter
{
    public override object ConvertFromString(string? text, IReaderRow row, MemberMapData memberMapData) => text.ToDecimal();
    public override string ConvertToString(object? value, IWriterRow row, MemberMapData memberMapData) => ((decimal) value).Geld0().Remove(".");
}
