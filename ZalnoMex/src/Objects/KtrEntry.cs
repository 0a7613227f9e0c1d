/*
 * Validates one account-range entry and holds it as an immutable value. The main constructor
 * checks the range, the bil position and stk, then folds the flag letters into a KtoType set. It
 * adds Guv or Bil from the numeric fields and throws an Exception on any broken rule. The second
 * constructor only turns a guv string into a number first. Equality and hashing compare all eight
 * properties.
 */
using Utilities.Enums;
using Utilities.Results;

namespace ZalnoMex.Objects;

public readonly struct KtrEntry
{
    public KtrEntry( long von, long bis, int bil, long guv, int bwa, byte? stk, string flagsString, string text, string _ = null )
    {
        if ( von <= 0
            || bis <= 0
            || bis < von )
        {
            throw new Exception( $"Feldfehler <from>/<to> bei Konto {von}-{bis}." );
        }

        if ( bil != 0 )
        {
            // Bil must lie in 10000–29999 with no zero among its last four digits: 12345 passes,
            // and 12305 fails on the tens digit.
            if (bil < 10000
                || bil > 29999
                || (bil % 10  == 0)
                || (bil / 10   % 10 == 0)
                || (bil / 100  % 10 == 0)
                || (bil / 1000 % 10 == 0))
                throw new Exception( $"Feldfehler <bil> ({bil}) bei Konto {von}-{bis}." );
        }

        // A null stk does not match the pattern and ends up stored as 0.
        if( (int?)stk is > 99 )
        {
            throw new Exception( $"Feldfehler <stk> ({stk}) bei Konto {von}-{bis}." );
        }

        // The letters are trimmed and upper-cased, then each one is ORed onto the set; a letter
        // with no mapping adds KtoType.Erfolg, which is also the start value.
        var ktrtypes = flagsString.Trim().ToUpper().Aggregate( KtoType.Erfolg, ( KtoType current, char c ) => current | c switch
        {
            'A' => KtoType.Anlage,
            'B' => KtoType.Bank,
            'E' => KtoType.NurBasis,
            'K' => KtoType.RStorno,
            'M' => KtoType.Mwstpfl,
            'N' => KtoType.FromJah,
            'R' => KtoType.Reserve,
            'S' => KtoType.Skonto,
            'U' => KtoType.UstSum,
            'V' => KtoType.Wirt,
            _   => KtoType.Erfolg
        } );
        if ( guv != 0 )
            ktrtypes |= KtoType.Guv;
        if ( bil != 0 )
            ktrtypes |= KtoType.Bil;

        // Exactly one of the Guv and Bil flags must be present.
        if ( (ktrtypes.HasFlag( KtoType.Guv ) && ktrtypes.HasFlag( KtoType.Bil ))
            || (!ktrtypes.HasFlag( KtoType.Bil ) && !ktrtypes.HasFlag( KtoType.Guv )) )
        {
            throw new Exception( $"Konto {von} hat laut Ktr Bil UND Guv bzw. WEDER Bil NOCH Guv Flag." );
        }

        // The Anlage flag needs a bil position in the 12xxx block, e.g. 12345 / 1000 = 12; a zero
        // bil fails too.
        if ( (bil / 1000 != 12) && ktrtypes.HasFlag( KtoType.Anlage ) )
        {
            throw new Exception( $"Konto {von} hat laut Ktr Bil.Pos {bil} und Anlageflag." );
        }

        text = text.TrimEnd();
        // The R flag and the word RESERVIERT in the trimmed text, in any case, must either both be
        // present or both be absent.
        if ( ktrtypes.HasFlag( KtoType.Reserve ) != text.Contains( "RESERVIERT", StringComparison.InvariantCultureIgnoreCase ) )
        {
            throw new Exception( $"Konto {von} reserviert ? In KTR.CXX korrigieren..." );
        }

        Von   = von;
        Bis   = bis;
        Bil   = bil;
        Guv   = guv;
        Bil   = bil;
        Bwa   = bwa;
        Flags = ktrtypes;
        Stk   = stk ?? 0;
        Text  = text;
    }

    /// <summary>
    /// Passes 0 as guv when Ktr.GuvValNew yields none, and that fails the Guv/Bil check unless bil
    /// is set.
    /// </summary>
    public KtrEntry( long von, long bis, int bil, string guvString, int bwa, byte? stk, string flagsString, string text, string _ = null )
        :this( von, bis, bil, Ktr.GuvValNew( guvString ).IfNone( 0 ), bwa, stk, flagsString, text, _ )
    {
    }

    public long     Von   { get; }
    public long     Bis   { get; }
    public long     Guv   { get; }
    public long     Bil   { get; }
    public long     Bwa   { get; }
    public KtoType  Flags { get; }
    public byte     Stk   { get; }
    public string   Text  { get; }

    public static bool operator ==( KtrEntry left, KtrEntry right )
    {
        return left.Equals( right );
    }

    public static bool operator !=( KtrEntry left, KtrEntry right )
    {
        return !left.Equals( right );
    }

    public override bool Equals( object? obj )
    {
        return obj is KtrEntry entry && Equals( entry );
    }

    public override int GetHashCode()
    {
        // Unchecked lets the multiply-by-397 mixing wrap on overflow instead of throwing.
        unchecked
        {
            var hashCode = Von.GetHashCode();
            hashCode = (hashCode * 397) ^ Bis.GetHashCode();
            hashCode = (hashCode * 397) ^ Guv.GetHashCode();
            hashCode = (hashCode * 397) ^ Bil.GetHashCode();
            hashCode = (hashCode * 397) ^ Bwa.GetHashCode();
            hashCode = (hashCode * 397) ^ Flags.GetHashCode();
            hashCode = (hashCode * 397) ^ Stk.GetHashCode();
            hashCode = (hashCode * 397) ^ Text.GetHashCode();
            return hashCode;
        }
    }

    private bool Equals( KtrEntry other )
    {
        return Von == other.Von && Bis == other.Bis && Guv == other.Guv && Bil == other.Bil && Bwa == other.Bwa && Flags == other.Flags &&
               Stk == other.Stk && Text == other.Text;
    }
}
