namespace BaseForms;

/// <summary>
/// Search text of a filter box, split into words. A text matches when every word occurs in one of
/// the given fields and no word with a leading '-' occurs in any of them. Case is ignored; an
/// empty search text matches everything.
/// </summary>
public class ParsedSearchString
{
    public ParsedSearchString(string search)
    {
        var tokens = new List<EvalToken>();
        foreach (var word in (search ?? "").Split([' ', '\t'], StringSplitOptions.RemoveEmptyEntries))
        {
            // A lone "-" is searched for as it is.
            var negiert = word.Length > 1 && word[0] == '-';
            tokens.Add(new EvalToken(negiert ? word.Substring(1) : word, negiert));
        }

        Tokens = tokens;
    }

    public IReadOnlyList<EvalToken> Tokens { get; }

    public bool Matches(params string[] fields)
    {
        return Tokens.All(t => t.Eval(fields));
    }

    /// <summary>
    /// One word of the search text.
    /// </summary>
    public class EvalToken
    {
        public EvalToken(string text, bool negiert)
        {
            Text = text;
            Negiert = negiert;
        }

        public string Text { get; }
        public bool Negiert { get; }

        /// <summary>
        /// True when the word occurs in one of the fields, or, for a negated word, in none of them.
        /// </summary>
        public bool Eval(IEnumerable<string> fields)
        {
            var gefunden = fields.Any(f => f != null && f.IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0);
            return gefunden != Negiert;
        }
    }
}
