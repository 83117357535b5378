/*
 * Computes an age as whole years, months and days between a birth date and a reference date, which
 * is today unless one is given, and stores the parts in public fields. Both constructors fill the
 * fields through Count, which returns the same instance so it can be called again to recompute.
 */
using System;

namespace LorveBex.Views
{
    public class Age
    {
        public int Years;
        public int Months;
        public int Days;

        public Age(DateTime Bday)
        {
            Count(Bday);
        }

        public Age(DateTime Bday, DateTime Cday)
        {
            Count(Bday, Cday);
        }

        public Age Count(DateTime Bday)
        {
            return Count(Bday, DateTime.Today);
        }

        /// <summary>
        /// Only the Year, Month and Day parts are compared, so time of day is ignored. A reference
        /// date earlier than the birth date throws ArgumentException, and equal dates give 0 years,
        /// 0 months and 0 days.
        /// </summary>
        public Age Count(DateTime Bday, DateTime Cday)
        {
            if (Cday.Year - Bday.Year > 0 ||
                (((Cday.Year - Bday.Year == 0) && (Bday.Month < Cday.Month)) ||
                  ((Cday.Year - Bday.Year == 0) && (Bday.Month == Cday.Month) && (Bday.Day <= Cday.Day))))
            {
                int daysInBdayMonth = DateTime.DaysInMonth(Bday.Year, Bday.Month);
                // Days left in the birth month plus days into the reference month. For example,
                // born 20 Jan 2000 with reference 10 Mar 2005 gives 11 + 10 = 21, with 31 days in
                // January.
                int daysRemain = Cday.Day + (daysInBdayMonth - Bday.Day);

                if (Cday.Month > Bday.Month)
                {
                    Years = Cday.Year - Bday.Year;
                    // Same example: Years is 5, Months is 3 - 2 + 21/31 = 1 and Days is 21. The
                    // division adds a month only when daysRemain reaches the length of the birth
                    // month.
                    Months = Cday.Month - (Bday.Month + 1) + Math.Abs(daysRemain / daysInBdayMonth);
                    Days = (daysRemain % daysInBdayMonth + daysInBdayMonth) % daysInBdayMonth;
                }
                else if (Cday.Month == Bday.Month)
                {
                    if (Cday.Day >= Bday.Day)
                    {
                        Years = Cday.Year - Bday.Year;
                        Months = 0;
                        Days = Cday.Day - Bday.Day;
                    }
                    else
                    {
                        // The reference day falls before the birthday in the birth month, so one
                        // year is borrowed and 11 full months are counted.
                        Years = Cday.Year - 1 - Bday.Year;
                        Months = 11; ;
                        Days = DateTime.DaysInMonth(Bday.Year, Bday.Month) - (Bday.Day - Cday.Day);
                    }
                }
                else
                {
                    // The reference month comes before the birth month, so one year is borrowed.
                    // Months counts the months left in the birth year plus those elapsed in the
                    // reference year, with the same day carry as above.
                    Years = Cday.Year - 1 - Bday.Year;
                    Months = Cday.Month + (11 - Bday.Month) + Math.Abs(daysRemain / daysInBdayMonth);
                    Days = (daysRemain % daysInBdayMonth + daysInBdayMonth) % daysInBdayMonth;
                }
            }
            else
            {
                throw new ArgumentException("Birthday date must be earlier than current date");
            }
            return this;
        }
    }


}
