/*
 * Accumulates Haben and Soll totals for one Abr number and serializes them with protobuf-net by
 * field number. CalcKzKtoAbrData walks the bookings of the given Abr numbers and adds each
 * qualifying Haben/Soll update for kontoNr into the Avz totals. It also adds them into the Sammel
 * totals when the account is reached only through a tax key. Clone copies every field, and
 * equality compares every field.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Utilities;
using Utilities.Results;

namespace ZalnoMex.BaseObjects;

[ProtoContract]
public sealed class AbrData
{
   public AbrData(int abr)
   {
      Abr = abr;
      SammelH = decimal.Zero;
      SammelS = decimal.Zero;
      AvzH = decimal.Zero;
      AvzS = decimal.Zero;
      EbH = decimal.Zero;
      EbS = decimal.Zero;
      EbSammelH = decimal.Zero;
      EbSammelS = decimal.Zero;
   }

   private AbrData(AbrData data)
   {
      Abr = data.Abr;
      AvzH = data.AvzH;
      AvzS = data.AvzS;
      EbH = data.EbH;
      EbS = data.EbS;
      EbSammelH = data.EbSammelH;
      EbSammelS = data.EbSammelS;
      SammelH = data.SammelH;
      SammelS = data.SammelS;
   }

   private AbrData() : this(0){}

   [ProtoMember(1)]
   public int Abr { get; }

   [ProtoMember(10)]
   public decimal AvzH { get; set; }

   [ProtoMember(11)]
   public decimal AvzS { get; set; }

   [ProtoMember(12)]
   public decimal EbH { get; set; }

   [ProtoMember(13)]
   public decimal EbS { get; set; }

   [ProtoMember(14)]
   public decimal EbSammelH { get; set; }

   [ProtoMember(15)]
   public decimal EbSammelS { get; set; }

   [ProtoMember(16)]
   public decimal SammelH { get; set; }

   [ProtoMember(17)]
   public decimal SammelS { get; set; }

   public static Result<AbrData> CalcKzKtoAbrData(Fst fst, IReadOnlyList<Bu> buchungen,
                                                  IReadOnlyList<Kto> konten,
                                                  List<int> abrNrs, long kontoNr, byte kz)
   {
      // Max throws on an empty list; with abrNrs {3, 5} the result carries Abr 5.
      var abrData = new AbrData(abrNrs.Max());
      foreach (var b in buchungen.Where(x => abrNrs.Contains(x.Abr)))
      {
         var update = b.GetUpdate(kontoNr);
         if (update == null) continue;
         var viaCollaccount = false;
         // Neither side names the account, so it can only be hit through the booking's tax key;
         // key 0 means no such path.
         if (b.Konto != kontoNr && b.GgKonto.WithoutExplicitStk != kontoNr) 
         {
            viaCollaccount = true;
            if (b.EffectiveStk == 0)
            { 
               continue;
            }
        
            var result = Ust.Get(fst.Ktr, fst.Stellen, b.Date, b.EffectiveStk);
            // A failed lookup aborts the whole calculation, discarding sums gathered so far.
            if (!result.Success) return Result.Fail(result.Error);
            var (_, stSoll, stHaben, _, _) = result.Value;
            if (stSoll != kontoNr && stHaben != kontoNr) continue;
         }
            
         // True when the account maps to several Kz on the booking date.
         bool mulKto = Ust.GetKzsFromKto(fst.Ktr, fst.Stellen, b.Date, kontoNr).Count > 1;
         if (!Ust.GetKtnFromKz(fst.Ktr, fst.Stellen, kz, b.Date, mulKto).Contains(kontoNr)) continue;

         // Eb bookings are left out of both Avz and Sammel.
         if (b.IsEb(fst, konten)) continue;
            
         abrData.AvzH += update.Haben;
         abrData.AvzS += update.Soll;

         if (viaCollaccount)
         {
            // Sammel only counts bookings already in Avz, so it is a part of it.
            abrData.SammelH += update.Haben;
            abrData.SammelS += update.Soll;
         }
      }

      return Result.Ok(abrData);
   }

   public AbrData Clone() => new AbrData(this);

   public override bool Equals(object? obj)
   {
      if (obj is null) return false;
      if (ReferenceEquals(this, obj)) return true;
      return obj.GetType() == GetType() && Equals((AbrData)obj);
   }

   /// <summary>
   /// Hashing on Abr alone is consistent because equal instances always share Abr.
   /// </summary>
   public override int GetHashCode() => Abr.GetHashCode();

   private bool Equals(AbrData other) => Abr == other.Abr & AvzH == other.AvzH & AvzS == other.AvzS
      & EbH == other.EbH & EbS == other.EbS & EbSammelH == other.EbSammelH
      & EbSammelS == other.EbSammelS & SammelH == other.SammelH & SammelS == other.SammelS;
   
}
