/*
 * Wraps one long number that can be written in a four-digit form (1000–2999) or a five-digit form
 * (10000–29999), where the second form is the first times ten. Numbers starting with 1 are
 * reported as Ak and those starting with 2 as Pa. The constructors, Cv, Gvi and Gfu move values
 * between the two forms or check that a new value uses the same form as a template. Gnsl and Cl
 * treat the decimal digits as levels of a hierarchy, and instances never change after
 * construction.
 */
using System;

namespace ZalnoMex.Objects
{
    public sealed class Bpn : IEquatable<Bpn>
    {
        /// <summary>
        /// Sole state; Equals, GetHashCode and every comparison operator use only this value.
        /// </summary>
        private readonly long _b;

        public Bpn(long b)
        {
            _b = b;
        }

        public Bpn(Bpn bp)
        {
            _b = bp._b;
        }

        /// <summary>
        /// Takes the value as given and only checks it against tc's form, so it never rescales:
        /// with tc = 21500, a bpn of 2150 throws, while 21400 is accepted.
        /// </summary>
        public Bpn(Bpn tc, long bpn)
        {
            _b = bpn;

            if (tc._b >= 1000 && tc._b < 3000)
            {
                if (_b < 1000 || _b >= 3000)
                {
                    throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
                }
            }
            else if (tc._b >= 10000 && tc._b < 30000)
            {
                if (_b < 10000 || _b >= 30000)
                {
                    throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
                }
            }
            else
            {
                throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
            }
        }

        /// <summary>
        /// Leaves 0, which lies in neither form, so Cl throws on it and using it as a template
        /// throws.
        /// </summary>
        private Bpn()
        {
            _b = 0;
        }

        /// <summary>
        /// Maps each Spn member to a fixed four-digit number and scales it by ten when tc uses the
        /// five-digit form, for example Jahresueberschuss with tc = 21500 gives 21500. A tc in
        /// neither form throws.
        /// </summary>
        private Bpn(Bpn tc, Spn spn)
        {
            switch (spn)
            {
                case Spn.SummeAktiva:
                    _b = 1000;
                    break;

                case Spn.SummePassiva:
                    _b = 2000;
                    break;

                case Spn.Gewinnvortrag:
                    _b = 2140;
                    break;

                case Spn.Jahresueberschuss:
                    _b = 2150;
                    break;

                case Spn.GewinnVerlustAktiv:
                    _b = 1564;
                    break;

                case Spn.GewinnVerlustPassiv:
                    _b = 2164;
                    break;

                case Spn.NichtDurchEigenkapitalGedeckterFehlbetrag:
                    _b = 2180;
                    break;

                default:
                    throw new Exception("Ungueltiger Bilanzposten angegeben.");
            }

            if (tc._b >= 1000 && tc._b < 3000)
            {
                if (_b < 1000 || _b >= 3000)
                {
                    throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
                }
            }
            else
            {
                _b *= 10;

                if (tc._b >= 10000 && tc._b < 30000)
                {
                    if (_b < 10000 || _b >= 30000)
                    {
                        throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
                    }
                }
                else
                {
                    throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
                }
            }
        }

        /// <summary>
        /// a must not be null because its form is read, and an a outside both forms throws instead
        /// of returning false.
        /// </summary>
        public static bool operator ==(Bpn a, Spn b)
        {
            return a == new Bpn(a, b);
        }

        public static bool operator !=(Bpn a, Spn b)
        {
            return a != new Bpn(a, b);
        }

        public static bool operator ==(Bpn a, Bpn b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            return !(b is null) && !(a is null) && a._b == b._b;
        }

        public static bool operator !=(Bpn a, Bpn b)
        {
            return !(a == b);
        }

        /// <summary>
        /// When either side is null, this and the other three relational operators all return
        /// false, so a &lt; b and a &gt;= b can both be false.
        /// </summary>
        public static bool operator >(Bpn a, Bpn b)
        {
            if (a is null || b is null)
            {
                return false;
            }

            return a._b > b._b;
        }

        public static bool operator <(Bpn a, Bpn b)
        {
            if (a is null || b is null)
            {
                return false;
            }

            return a._b < b._b;
        }

        public static bool operator >=(Bpn a, Bpn b)
        {
            if (a is null || b is null)
            {
                return false;
            }

            return a._b >= b._b;
        }

        public static bool operator <=(Bpn a, Bpn b)
        {
            if (a is null || b is null)
            {
                return false;
            }

            return a._b <= b._b;
        }

        /// <summary>
        /// Only accepts the four-digit form, for example 2150 becomes 21500.
        /// </summary>
        public static Bpn Cv(Bpn bp)
        {
            if (bp._b < 1000 || bp._b >= 3000)
            {
                throw new Exception("Bilanzposten ausserhalb gueltigen Bereichs.");
            }

            return new Bpn(bp._b * 10);
        }

        public static Bpn Iv()
        {
            return new Bpn();
        }

        public override bool Equals(object? obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((Bpn)obj);
        }

        /// <summary>
        /// Comparing a long with a null long? gives false, so a null other is never equal.
        /// </summary>
        public bool Equals(Bpn? other)
        {
            return _b == other?._b;
        }

        public override int GetHashCode()
        {
            return _b.GetHashCode();
        }

        public long GetInt()
        {
            return _b;
        }

        public bool Il()
        {
            // A non-zero last digit marks the deepest level in either form.
            return _b % 10 != 0;
        }

        public bool Ak()
        {
            return _b >= 10000 && _b < 20000 || _b >= 1000 && _b < 2000;
        }

        public bool Pa()
        {
            return _b >= 20000 && _b < 30000 || _b >= 2000 && _b < 3000;
        }

        public long Gvi()
        {
            // Dividing by ten drops the last digit, so 21503 and 21500 both give 2150, while a
            // four-digit value is returned unchanged.
            return _b < 10000 ? _b : _b / 10;
        }

        public long Gfu()
        {
            return _b < 10000 ? _b * 10 : _b;
        }

        public Bpn Inc()
        {
            return new Bpn(_b + 1);
        }

        /// <summary>
        /// Steps to the next number at the level of the lowest non-zero digit, checking the largest
        /// divisor first. Examples: 20000 gives 30000, 21000 gives 22000, 21500 gives 21600, 21510
        /// gives 21520 and 21513 gives 21514. A four-digit 2000 is not divisible by 10000, so it
        /// gives 3000.
        /// </summary>
        public Bpn Gnsl()
        {
            if (_b <= 0)
            {
                return new Bpn(0);
            }

            if (_b % 10000 == 0)
            {
                return new Bpn(_b + 10000);
            }

            if (_b % 1000 == 0)
            {
                return new Bpn(_b + 1000);
            }

            if (_b % 100 == 0)
            {
                return new Bpn(_b + 100);
            }

            if (_b % 10 != 0)
            {
                return new Bpn(_b + 1);
            }

            return new Bpn(_b + 10);
        }

        /// <summary>
        /// Counts how deep the number sits by finding its lowest non-zero digit. In the five-digit
        /// form 20000, 21000, 21500, 21510 and 21513 give 0 to 4. In the four-digit form 2000,
        /// 2100, 2150 and 2153 give 0 to 3.
        /// </summary>
        public int Cl()
        {
            if (_b >= 10000 && _b < 30000)
            {
                if (_b % 10 != 0)
                {
                    return 4;
                }

                if (_b % 100 != 0)
                {
                    return 3;
                }

                if (_b % 1000 != 0)
                {
                    return 2;
                }

                return _b % 10000 == 0 ? 0 : 1;
            }

            if (_b >= 1000 && _b < 3000)
            {
                if (_b % 10 != 0)
                {
                    return 3;
                }

                if (_b % 100 != 0)
                {
                    return 2;
                }

                return _b % 1000 == 0 ? 0 : 1;
            }

            throw new Exception("Ungueltige Bilanzpostennummer.");
        }

        /// <summary>
        /// Copies only the value, which is enough because _b is readonly.
        /// </summary>
        public Bpn Clone()
        {
            return new Bpn(this);
        }

        /// <summary>
        /// The private constructor gives each member a fixed number, and any member without a case
        /// there throws.
        /// </summary>
        public enum Spn
        {
            SummeAktiva,
            SummePassiva,
            Gewinnvortrag,
            GewinnVerlustAktiv,
            GewinnVerlustPassiv,
            Jahresueberschuss,
            NichtDurchEigenkapitalGedeckterFehlbetrag
        }
    }
}
