using ProtoBuf;

namespace ZalnoMex;

/// <summary>
/// Schnittstelle für die Übertragung zu MongoDb. Mit Nr (für Referenz) - Soll - Haben
/// </summary>
[ProtoContract]
public sealed class UpdateKonto
{
    /// <summary>
    /// Für die Konvertierung genutzt
    /// </summary>
    public UpdateKonto()
    {
        Nr = 0;
        Soll = 0;
        Haben = 0;
    }

    private UpdateKonto(UpdateKonto k)
    {
        Nr = k.Nr;
        Soll = k.Soll;
        Haben = k.Haben;
    }
    /// <summary>
    /// AccountNr
    /// </summary>    
    [ProtoMember(1)]
    public long Nr { get; set; }

    /// <summary>
    /// Soll
    /// </summary>  
    [ProtoMember(4)]
    public decimal Soll { get; set; }

    /// <summary>
    /// Haben
    /// </summary>  
    [ProtoMember(5)]
    public decimal Haben { get; set; }

    /// <summary>
    /// Not a ProtoMember, so it is never serialized and is always recomputed, e.g. Soll 100 and
    /// Haben 40 give 140.
    /// </summary>
    public decimal Saldo => Soll + Haben;

    public UpdateKonto Clone()
    {
        return new UpdateKonto(this);
    }

    public override bool Equals( object? obj )
    {
        if (obj == null)
        {
            return false; // Ein Objekt ungleich null soll nicht gleich null sein
        }

        if (ReferenceEquals( this, obj ))
        {
            return true;
        }

        // Amounts compare by decimal value, so 1.0 and 1.00 count as equal.
        return obj.GetType() == GetType() && Equals( (UpdateKonto)obj );
    }

    public override int GetHashCode()
    {
        // Hashing only Nr stays consistent with Equals, since equal objects always share Nr.
        return Nr.GetHashCode();
    }

    private bool Equals( UpdateKonto u )
    {
        return u != null
            && Nr == u.Nr
            && Soll == u.Soll
            && Haben == u.Haben;
    }
}
