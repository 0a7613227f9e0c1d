/*
 * Holds an account as an immutable record with a tax key, balance-sheet, GuV, BWA and EÜR position
 * numbers, type flags and attached Anlage entries. Each modifying method checks its input and
 * returns a fresh copy built by the copy constructor, mostly wrapped in a Result. Callers can
 * chain these setters with Bind, as SetKontoWhereNew does, so the first failure ends the chain.
 * Checks for position ranges, personal accounts and EÜR codes are delegated to Ktr. Mahntage
 * stores the day counts for three dunning stages for protobuf and BSON serialisation.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using NodaTime;
using ProtoBuf;
using Serilog;
using System.Text.Json.Serialization;
using Utilities.Enums;
using Utilities.Extension;
using Utilities.Results;

namespace ZalnoMex.BaseObjects;

public sealed record Kto
{
  public Guid MandantId { get; init; }
  public Guid OwnerId { get; init; }
  public long Nummer { get; init; }
  public string Text { get; init; }
  public byte Ustk { get; init; }
  public KtoType Types { get; init; }
  public long Kst { get; init; }
  public long Bil { get; init; }
  public long Guv { get; init; }
  public long Bwa { get; init; }
  public int Euer4 { get; init; }
  public Adresse Adr { get; init; }
  public List<Anlage> Anlagen { get; init; }
  public LocalDate Festschreiben { get; init; }
  public Guid Id { get; init; }
  #region == Computed Properties ==
  /// <summary>
  /// Keeps the last three digits of the four-digit EÜR code, e.g. Euer4 4123 gives 123.
  /// </summary>
  public int Euer3 => Euer4 % 1000;
  #endregion Computed Properties
  #region Static Methods: (Ok 23.01.25)

  /// <summary>
  /// Rejects a text by character count (over 40) first, then by its rendered GDI width in Times New
  /// Roman 11 (over 600); an empty message means the text is accepted.
  /// </summary>
  public static (bool isInvalid, string message) IsKontoTextZuLang(string s)
  {
    string message = "";
    if (s.Length > 40)
    {
      message = "Bezeichnung darf max. 40 Zeichen lang sein.";
      return (true, message);
    }

    if (s.GetGdiLength("Times New Roman", 11f) > 600)
    {
      message = "Bezeichnung darf max. 6 cm (gedruckt in Arial 12) lang sein.";
      return (true, message);
    }
    return (false, message);
  }
  /// <summary>
  /// Drops one trailing character at a time until the text passes IsKontoTextZuLang, then drops two
  /// more and appends "..". For example, a 45-character text is cut to 40, then to 38, and ends as
  /// 40 characters with the dots. A text that already fits is returned unchanged.
  /// </summary>
  public static string KontoTextKuerzen(string s)
  {
    string sChanged = s;
    bool b = false;
    while (IsKontoTextZuLang(sChanged).Item1)
    {
      sChanged = sChanged.SubstringSafe(0, sChanged.Length - 1);
      b = true;
    }
    if (b)
    {
      sChanged = sChanged.SubstringSafe(0, sChanged.Length - 2);
      sChanged += "..";
    }
    return sChanged;
  }

  #endregion Static Methods

  #region Constructors(3):

  public Kto(KtoArgs args)
  {
    Nummer = args.Nummer;
    Text = args.Text;
    Ustk = args.Ustk;
    Types = args.Types;
    Kst = args.Kst;
    Bil = args.Bil;
    Guv = args.Guv;
    Bwa = args.Bwa;
    Euer4 = args.Euer4;
    Adr = args.Adr;
    Anlagen = args.Anlagen;
    Id = Guid.NewGuid();
  }
  public Kto()
  {
    Nummer = 0;
    Text = "";
    Ustk = 0;
    Types = 0;
    Kst = 0;
    Bil = 0;
    Guv = 0;
    Bwa = 0;
    Euer4 = 0;
    Adr = new Adresse();
    Anlagen = [];
    Id = Guid.NewGuid();
  }
  /// <summary>
  /// Each copy gets a new Id. Every Anlage is copied with a record `with`, so the new list shares
  /// no entries with the source, while Adr stays the same reference.
  /// </summary>
  public Kto(Kto k)
  {
    MandantId = k.MandantId;
    OwnerId = k.OwnerId;
    Festschreiben = k.Festschreiben;
    Nummer = k.Nummer;
    Text = k.Text;
    Ustk = k.Ustk;
    Types = k.Types;
    Kst = k.Kst;
    Bil = k.Bil;
    Guv = k.Guv;
    Bwa = k.Bwa;
    Euer4 = k.Euer4;
    Adr = k.Adr;
    Anlagen = [.. k.Anlagen.Select(x => x with { })];
    Id = Guid.NewGuid();
  }
  #endregion Constructors

  #region Public Methods(21):
  public override string ToString() => $"{Nummer} {Text}";

  public Anlage GetAnlage(Guid id) => Anlagen.FirstOrDefault(x => x.Id == id);
  public bool IsKasseOrBank() => HasFlag(KtoType.Kasse) || HasFlag(KtoType.Bank);
  public bool HasFlag(KtoType types) => Types.HasFlag(types);
  public bool HasAnyFlag(params KtoType[] flags) => flags.Any(HasFlag);
  /// <summary>
  /// Only values of 51 and above are rejected. A non-zero value sets the BWA flag and zero clears
  /// it.
  /// </summary>
  public Result<Kto> SetKontoBwa(long bwa)
  {
    if (bwa >= 51)
    {
      return Result.Fail<string>("BWA-Posten größer als 50.");
    }

    KtoType n = Types;
    if (bwa != 0)
    {
      n |= KtoType.BWA;
    }
    else
    {
      n &= ~KtoType.BWA;
    }
    return Result.Ok(new Kto(this) { Bwa = bwa, Types = n });
  }
  /// <summary>
  /// A non-zero GuV position clears the balance-sheet position and the Bilanz flag and sets GuV.
  /// Zero only stores the value and leaves the flags as they are.
  /// </summary>
  public Result<Kto> SetKontoGuv(long guv)
  {
    if (guv >= 2300)
    {
      return Result.Fail<string>("GuV-Posten größer als 22.");
    }

    long b = Bil;
    KtoType n = Types;
    if (guv != 0)
    {
      b = 0;
      n &= ~KtoType.Bilanz;
      n |= KtoType.GuV;
    }

    return Result.Ok(new Kto(this) { Bil = b, Types = n, Guv = guv });
  }
  /// <summary>
  /// Mirrors SetKontoGuv: a valid non-zero position clears Guv and the GuV flag and sets Bilanz.
  /// </summary>
  public Result<Kto> SetKontoBil(long bil, bool bilanz5)
  {
    Result r = Ktr.IsValidBilanzPosten(bil, bilanz5);
    if (!r.Success)
    {
      return Result.Fail<string>(r.Error);
    }

    long gv = Guv;
    KtoType n = Types;
    if (bil != 0)
    {
      gv = 0;
      n &= ~KtoType.GuV;
      n |= KtoType.Bilanz;
    }
    return Result.Ok(new Kto(this) { Bil = bil, Types = n, Guv = gv });
  }
  /// <summary>
  /// Negative results from Ktr.GetEuer4 are stored as 0.
  /// </summary>
  public Result<Kto> SetKontoEuer(int i, int ktr, byte stellen) => Ktr.GetEuer4(i, ktr, stellen, Nummer, Types)
                .Bind(x => new Kto(this) { Euer4 = Math.Max(0, x), Types = Types });
  public Result<Kto> SetKtoAnlageFlag(bool isAnlage, bool bilanz5)
  {
    if (isAnlage && HasFlag(KtoType.GuV))
    {
      return Result.Fail<string>($"GuV-Konto {Nummer} kann nicht Anlagekonto sein.");
    }

    // The fixed-asset range depends on the balance-sheet format: with bilanz5 the position must be
    // 12000–12999 (e.g. 12345 / 1000 = 12), otherwise 1200–1299.
    if (bilanz5)
    {
      if (isAnlage && Bil / 1000 != 12)
      {
        return Result.Fail<string>($"Konto {Nummer} (Bil.pos. {Bil}) gehört nicht zum Anlagevermögen (Bil.pos. 12000-12999).");
      }
    }
    else if (isAnlage && Bil / 100 != 12)
    {
      return Result.Fail<string>($"Konto {Nummer} (Bil.pos. {Bil}) gehört nicht zum Anlagevermögen (Bil.pos. 1200-1299).");
    }

    KtoType newTyp = Types;
    if (isAnlage)
    {
      newTyp |= KtoType.Anlage;
    }
    else
    {
      newTyp &= ~KtoType.Anlage;
    }
    return Result.Ok(new Kto(this) { Types = newTyp });
  }
  /// <summary>
  /// An unchanged key always succeeds, even when bookings exist. A change is refused once nBuch is
  /// positive, and a personal account can only take key 0.
  /// </summary>
  public Result<Kto> SetKontoStk(byte stk, byte stellen, int ktr, int nBuch)
  {
    if (Ustk == stk)
    {
      return Result.Ok(new Kto(this));
    }

    if (nBuch > 0)
    {
      return Result.Fail<string>($"Buchungen auf Konto {Nummer}; Steuerschlüssel nicht änderbar.");
    }

    if (stk != 0 && Ktr.IsPers(Nummer, stellen))
    {
      return Result.Fail<string>($"Setzen von Steuerschlüssel {stk} auf Konto {Nummer} nicht möglich, da Personenkonto.");
    }

    return Result.Ok(new Kto(this) { Ustk = stk });
  }
  /// <summary>
  /// Fails when no entry has the id; otherwise removes every entry with that id.
  /// </summary>
  public Result<Kto> RemoveKontoAnlage(Guid id)
  {
    if (Anlagen.All(x => x.Id != id))
    {
      return Result.Fail<string>($"Posten nicht vorhanden (Anlagen {id}).");
    }

    return Result.Ok(new Kto(this) { Anlagen = [.. Anlagen.Where(x => x.Id != id)] });
  }
  public Kto SetKtoKeinraffFlag(bool isKeinraff)
  {
    KtoType n = Types;
    if (isKeinraff)
    {
      n |= KtoType.Keinraff;
    }
    else
    {
      n &= ~KtoType.Keinraff;
    }

    return new Kto(this) { Types = n };
  }
  public Result<Kto> SetKtoDichtFlag(bool isDicht)
  {
    KtoType n = Types;
    if (isDicht)
    {
      n |= KtoType.Dicht;
    }
    else
    {
      n &= ~KtoType.Dicht;
    }

    return Result.Ok(new Kto(this) { Types = n });
  }
  public Kto SetKtoZsummeFlag(bool isZsumme)
  {
    KtoType n = Types;
    if (isZsumme)
    {
      n |= KtoType.Zsumme;
    }
    else
    {
      n &= ~KtoType.Zsumme;
    }

    return new Kto(this) { Types = n };
  }
  public Kto AddKontoAnlage(Anlage a) => new(this) { Anlagen = [.. Anlagen, a] };
  /// <summary>
  /// A text equal to the current one still yields a new copy, and so a new Id.
  /// </summary>
  public Result<Kto> SetKontoText(string neuerText)
  {
    var (isInvalid, message) = IsKontoTextZuLang(neuerText);
    if (isInvalid)
    {
      return Result.Fail<string>($"Kontenbezeichnung zu lang. {message}");
    }

    if (neuerText.Length > 40)
    {
      return Result.Fail<string>("Text zu lang.");
    }

    // Rejects the text when ContainsString matches it against the listed special characters and
    // control codes.
    if (neuerText.ContainsString("\\~|@°^²³`´{}[]\u001c\u001e"))
    {
      return Result.Fail<string>("Text enthält unzulässige Zeichen.");
    }

    return Text != neuerText
            ? Result.Ok(new Kto(this) { Text = neuerText })
            : Result.Ok(new Kto(this));
  }
  /// <summary>
  /// A personal account must have all four positions zero. Any other account needs exactly one of
  /// GuV or balance sheet, cannot combine BWA with balance sheet, and needs GuV and BWA either both
  /// set or both zero.
  /// </summary>
  public Result<Kto> SetKontoWhereNew(long bil, long guvNew, long bwa, int euer, bool bilanz5, byte stellen, int ktr)
  {
    // Is pers. Konto?
    if (Ktr.IsPers(Nummer, stellen))
    {
      if (bil != 0 || guvNew != 0 || bwa != 0 || euer != 0)
      {
        return Result.Fail<string>($"Debitoren-/Kreditorenkonto {Nummer} kann kein {(bil != 0 ? "Bilanzk" : guvNew != 0 ? "GuV-K" : (bwa != 0 ? "BWA" : "EÜR"))}-Konto sein.");
      }
    }
    else
    {
      if (guvNew == 0 && bil == 0)
      {
        return Result.Fail<string>("Konto muss entweder GuV- oder Bilanzkonto sein.");
      }

      if (guvNew != 0 && bil != 0)
      {
        return Result.Fail<string>("Konto kann nicht gleichzeitig GuV- und Bilanzkonto sein.");
      }

      if (bwa != 0 && bil != 0)
      {
        return Result.Fail<string>("Konto kann nicht gleichzeitig BWA- und Bilanzkonto sein.");
      }

      if ((guvNew != 0 && bwa == 0) || (guvNew == 0 && bwa != 0))
      {
        return Result.Fail<string>((bwa != 0 ? "BWA" : "GuV") + "-Konto muss auch " + (bwa == 0 ? "BWA" : "GuV") + "-Konto sein.");
      }
    }

    // Nothing changed, so the setter chain, and the Ktr.GetEuer4 check inside it, is skipped.
    if (guvNew == Guv && bil == Bil && bwa == Bwa && euer == Euer4)
    {
      return Result.Ok(new Kto(this));
    }

    // After validation, at most one of guvNew and bil is non-zero, so whichever setter receives
    // the non-zero value clears the other position and its flag.
    Result<Kto> r = SetKontoBwa(bwa)
          .Bind(x => x.SetKontoGuv(guvNew))
          .Bind(x => x.SetKontoBil(bil, bilanz5))
          .Bind(x => x.SetKontoEuer(euer, ktr, stellen));

    // Kontoanlage? 
    if ((bilanz5 ? bil / 1000 : bil / 100) != 12 && HasFlag(KtoType.Anlage))
    {
      r = r.Bind(x => new Kto(x) { Types = x.Types & ~KtoType.Anlage });
    }

    return r;
  }
  /// <summary>
  /// Replaces any entry with the same Id and appends the new one at the end of the list.
  /// </summary>
  public Kto UpdateKontenAnlage(Anlage al) => new(this) { Anlagen = [.. Anlagen.Where(x => x.Id != al.Id), al] };
  /// <summary>
  /// Enum.HasFlag with a combined value is true only when both Ust and Zahllast are set.
  /// </summary>
  public bool IsUstZahllast() => HasFlag(KtoType.Ust | KtoType.Zahllast);
  public int GetEuer4()
  {
    int e = Euer4;
    if (e == 0)
    {
      return e;
    }

    // A non-zero code that Ktr does not allow is replaced by Ktr.DefaultEuerKz.
    return !Ktr.EuerKzErlaubt(e) ? Ktr.DefaultEuerKz : e;
  }
  #endregion Public Methods
}
[ProtoContract(IgnoreListHandling = true)]
public record Mahntage
{
  [ProtoMember(1)]
  [BsonElement]
  public int MahnStufe1 { get; }
  [ProtoMember(2)]
  [BsonElement]
  public int MahnStufe2 { get; }
  [ProtoMember(3)]
  [BsonElement]
  public int MahnStufe3 { get; }

  /// <summary>
  /// Maps indexes 0–2 to the three stages; any other index yields -1.
  /// </summary>
  public int this[int i] => (i) switch
  {
    0 => MahnStufe1,
    1 => MahnStufe2,
    2 => MahnStufe3,
    _ => -1
  };

  #region Constructors(2):

  /// <summary>
  /// Defaults to 8, 15 and 30 days for the first, second and third stage.
  /// </summary>
  public Mahntage() : this(8, 15, 30)
  {
  }

  /// <summary>
  /// Marked for BSON deserialisation, since the properties are get-only and are set only here.
  /// </summary>
  [BsonConstructor]
  public Mahntage(int mahnStufe1, int mahnStufe2, int mahnStufe3)
  {
    MahnStufe1 = mahnStufe1;
    MahnStufe2 = mahnStufe2;
    MahnStufe3 = mahnStufe3;
  }
  #endregion Constructors
}
