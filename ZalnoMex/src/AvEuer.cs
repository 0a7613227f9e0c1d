/*
 * Holds twelve decimal amounts of a fixed-asset listing, split into land, study room, intangible
 * and movable goods, each group with a stored sum. The amounts are read and written through named
 * properties or through an integer indexer that uses the same order as the protobuf tags. Because
 * the contract sets SkipConstructor, protobuf-net creates instances without running either
 * constructor and fills only the tagged properties, so a missing tag leaves its amount at zero.
 * Equality, hashing and Clone all work on the full set of twelve values.
 */
using ProtoBuf;

namespace ZalnoMex
{
      /// <summary>
        /// Anlageverzeichnis für EÜR
        /// </summary>
        [ProtoContract(SkipConstructor = true)]
      public sealed class AvEuer
      {
        /// <summary>
        /// Neue Instanz
        /// </summary>
        /// <param name="grundstueckeGrund"></param>
        /// <param name="grundstueckeGebaeude"></param>
        /// <param name="grundstueckeAndere"></param>
        /// <param name="grundstueckeSumme"></param>
        /// <param name="arbeitszimmerGrund"></param>
        /// <param name="arbeitszimmerGebaeude"></param>
        /// <param name="arbeitszimmerSumme"></param>
        /// <param name="immaterielleWg"></param>
        /// <param name="beweglWgKfz"></param>
        /// <param name="beweglWgBuero"></param>
        /// <param name="beweglWgAndere"></param>
        /// <param name="beweglWgSumme"></param>
        public AvEuer(decimal grundstueckeGrund = 0m, decimal grundstueckeGebaeude = 0m, decimal grundstueckeAndere = 0m, decimal grundstueckeSumme = 0m, decimal arbeitszimmerGrund = 0m, decimal arbeitszimmerGebaeude = 0m, decimal arbeitszimmerSumme = 0m, decimal immaterielleWg = 0m, decimal beweglWgKfz = 0m, decimal beweglWgBuero = 0m, decimal beweglWgAndere = 0m, decimal beweglWgSumme = 0m)
        {
            // Every parameter defaults to zero, so new AvEuer() yields an all-zero instance. The
            // sum amounts are stored exactly as passed: nothing here computes them from their
            // parts or keeps them in step when a part changes later.
            GrundstueckeGrund = grundstueckeGrund;
            GrundstueckeGebaeude = grundstueckeGebaeude;
            GrundstueckeAndere = grundstueckeAndere;
            GrundstueckeSumme = grundstueckeSumme;
            ArbeitszimmerGrund = arbeitszimmerGrund;
            ArbeitszimmerGebaeude = arbeitszimmerGebaeude;
            ArbeitszimmerSumme = arbeitszimmerSumme;
            ImmaterielleWg = immaterielleWg;
            BeweglWgKfz = beweglWgKfz;
            BeweglWgBuero = beweglWgBuero;
            BeweglWgAndere = beweglWgAndere;
            BeweglWgSumme = beweglWgSumme;
        }

        /// <summary>
        ///     Kopiekonstruktor
        /// </summary>
        private AvEuer(AvEuer a)
        {
            // Copies each of the twelve amounts; decimal is a value type, so the copy shares no
            // state with the source and later changes to one never show in the other. Only Clone
            // calls this constructor.
            GrundstueckeGrund = a.GrundstueckeGrund;
            GrundstueckeGebaeude = a.GrundstueckeGebaeude;
            GrundstueckeAndere = a.GrundstueckeAndere;
            GrundstueckeSumme = a.GrundstueckeSumme;
            ArbeitszimmerGrund = a.ArbeitszimmerGrund;
            ArbeitszimmerGebaeude = a.ArbeitszimmerGebaeude;
            ArbeitszimmerSumme = a.ArbeitszimmerSumme;
            ImmaterielleWg = a.ImmaterielleWg;
            BeweglWgKfz = a.BeweglWgKfz;
            BeweglWgBuero = a.BeweglWgBuero;
            BeweglWgAndere = a.BeweglWgAndere;
            BeweglWgSumme = a.BeweglWgSumme;
        }

        /// <summary>
        ///     Grundstücke: Grund und Boden
        /// </summary>
        [ProtoMember(1)]
        public decimal GrundstueckeGrund { get; set; }

        /// <summary>
        ///     Grundstücke: Gebäude
        /// </summary>
        [ProtoMember(2)]
        public decimal GrundstueckeGebaeude { get; set; }

        /// <summary>
        ///     Grundstücke: Andere
        /// </summary>
        [ProtoMember(3)]
        public decimal GrundstueckeAndere { get; set; }

        /// <summary>
        ///     Grundstücke: Summe
        /// </summary>
        [ProtoMember(4)]
        public decimal GrundstueckeSumme { get; set; }

        /// <summary>
        ///     Arbeitszimmer: Grund und Boden
        /// </summary>
        [ProtoMember(5)]
        public decimal ArbeitszimmerGrund { get; set; }

        /// <summary>
        ///     Arbeitszimmer: Gebäude
        /// </summary>
        [ProtoMember(6)]
        public decimal ArbeitszimmerGebaeude { get; set; }

        /// <summary>
        ///     Arbeitszimmer: Summe
        /// </summary>
        [ProtoMember(7)]
        public decimal ArbeitszimmerSumme { get; set; }

        /// <summary>
        ///     Immaterielle Wirtschaftsgüter
        /// </summary>
        [ProtoMember(8)]
        public decimal ImmaterielleWg { get; set; }

        /// <summary>
        ///     Bewegliche Wirtschaftsgüter: Kfz
        /// </summary>
        [ProtoMember(9)]
        public decimal BeweglWgKfz { get; set; }

        /// <summary>
        ///     Bewegliche Wirtschaftsgüter: Büro
        /// </summary>
        [ProtoMember(10)]
        public decimal BeweglWgBuero { get; set; }

        /// <summary>
        ///     Bewegliche Wirtschaftsgüter: Andere
        /// </summary>
        [ProtoMember(11)]
        public decimal BeweglWgAndere { get; set; }

        /// <summary>
        ///     Bewegliche Wirtschaftsgüter: Summe
        /// </summary>
        [ProtoMember(12)]
        public decimal BeweglWgSumme { get; set; }

        /// <summary>
        /// Index Operator
        /// </summary>
        public decimal this[int i]
        {
            // Index i reads the property whose ProtoMember tag is i + 1; for example, this[7]
            // returns ImmaterielleWg (tag 8) and this[11] returns BeweglWgSumme (tag 12). Any
            // index outside 0 to 11, including negative ones, returns zero instead of throwing.
            get =>
                  i switch
                  {
                        0 => GrundstueckeGrund,
                        1 => GrundstueckeGebaeude,
                        2 => GrundstueckeAndere,
                        3 => GrundstueckeSumme,
                        4 => ArbeitszimmerGrund,
                        5 => ArbeitszimmerGebaeude,
                        6 => ArbeitszimmerSumme,
                        7 => ImmaterielleWg,
                        8 => BeweglWgKfz,
                        9 => BeweglWgBuero,
                        10 => BeweglWgAndere,
                        11 => BeweglWgSumme,
                        _ => decimal.Zero,
                  };
            // The setter uses the same mapping as the getter, so a loop over indices 0 to 11 reads
            // or writes every amount exactly once.
            set
            {
                  switch (i)
                  {
                        case 0: GrundstueckeGrund = value; break;
                        case 1: GrundstueckeGebaeude = value; break;
                        case 2: GrundstueckeAndere = value; break;
                        case 3: GrundstueckeSumme = value; break;
                        case 4: ArbeitszimmerGrund = value; break;
                        case 5: ArbeitszimmerGebaeude = value; break;
                        case 6: ArbeitszimmerSumme = value; break;
                        case 7: ImmaterielleWg = value; break;
                        case 8: BeweglWgKfz = value; break;
                        case 9: BeweglWgBuero = value; break;
                        case 10: BeweglWgAndere = value; break;
                        case 11: BeweglWgSumme = value; break;
                        // Writes to an index outside 0 to 11 are silently dropped, so this[12] =
                        // 5m leaves the object unchanged and this[12] still reads zero.
                        default:
                              break;
                  }
            }

        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // unchecked makes the multiply-and-xor steps wrap on overflow instead of throwing when
            // the project builds with overflow checking enabled.
            unchecked
            {
                // The properties are folded in a different order from their declaration, but all
                // twelve are included. These are the same twelve that Equals compares, so two
                // equal instances always produce the same hash.
                var hashCode = GrundstueckeGrund.GetHashCode();
                hashCode = (hashCode * 397) ^ BeweglWgBuero.GetHashCode();
                hashCode = (hashCode * 397) ^ BeweglWgAndere.GetHashCode();
                hashCode = (hashCode * 397) ^ BeweglWgSumme.GetHashCode();
                hashCode = (hashCode * 397) ^ GrundstueckeGebaeude.GetHashCode();
                hashCode = (hashCode * 397) ^ GrundstueckeAndere.GetHashCode();
                hashCode = (hashCode * 397) ^ GrundstueckeSumme.GetHashCode();
                hashCode = (hashCode * 397) ^ ArbeitszimmerGrund.GetHashCode();
                hashCode = (hashCode * 397) ^ ArbeitszimmerGebaeude.GetHashCode();
                hashCode = (hashCode * 397) ^ ArbeitszimmerSumme.GetHashCode();
                hashCode = (hashCode * 397) ^ ImmaterielleWg.GetHashCode();
                hashCode = (hashCode * 397) ^ BeweglWgKfz.GetHashCode();
                return hashCode;
            }
        }

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            // Returns false for null or for any other type. The type pattern guarantees that the
            // private overload only ever receives a non-null AvEuer.
            return obj is AvEuer a && Equals(a);
        }

        /// <summary>
        /// Returns an independent copy, so callers can change the result through its setters or the
        /// indexer without affecting the original.
        /// </summary>
        public AvEuer Clone() => new(this);

        /// <summary>
        /// Since every property has a public setter and feeds the hash, changing any amount after
        /// the instance is placed in a hash-based set or used as a dictionary key changes its hash
        /// and stops the lookup from finding it.
        /// </summary>
        private bool Equals(AvEuer other)
        {
            // Uses decimal ==, which compares numeric value rather than scale, so 1.0m and 1.00m
            // count as equal. The && chain stops at the first amount that differs.
            return GrundstueckeGrund == other.GrundstueckeGrund
                && BeweglWgBuero == other.BeweglWgBuero
                && BeweglWgAndere == other.BeweglWgAndere
                && BeweglWgSumme == other.BeweglWgSumme
                && GrundstueckeGebaeude == other.GrundstueckeGebaeude
                && GrundstueckeAndere == other.GrundstueckeAndere
                && GrundstueckeSumme == other.GrundstueckeSumme
                && ArbeitszimmerGrund == other.ArbeitszimmerGrund
                && ArbeitszimmerGebaeude == other.ArbeitszimmerGebaeude
                && ArbeitszimmerSumme == other.ArbeitszimmerSumme
                && ImmaterielleWg == other.ImmaterielleWg
                && BeweglWgKfz == other.BeweglWgKfz;
        }
      }
}
