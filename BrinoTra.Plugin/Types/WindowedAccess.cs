/*
 * A window of months and hours that is passed to report and trace queries; the months may wrap
 * across the year end. Four auto-properties hold the bounds, which default to a full year and a
 * full day. MonthRange expands the months, IsInRange tests a month against that list, and ToString
 * and FullMessage render the bounds as text.
 */
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BrinoTra.Plugin.Types
{
    [XmlType(TypeName = "WindowedAccessType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    [Serializable]
    public class WindowedAccess
    {
        public const Month DefaultStartMonth = Month.January;
        public const Month DefaultEndMonth = Month.December;
        public const SolarHourTime DefaultStartHour = SolarHourTime.Hour12AMto1AM;
        public const SolarHourTime DefaultEndHour = SolarHourTime.Hour11PMto12AM;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one sets the full-year,
        /// full-day defaults.
        /// </summary>
        public WindowedAccess()
        {
            this.StartMonth = DefaultStartMonth;
            this.EndMonth = DefaultEndMonth;
            this.StartHour = DefaultStartHour;
            this.EndHour = DefaultEndHour;
        }

        public WindowedAccess(Month startMonth, Month endMonth, SolarHourTime startHour, SolarHourTime endHour)
        {
            this.StartMonth = startMonth;
            this.EndMonth = endMonth;
            this.StartHour = startHour;
            this.EndHour = endHour;
        }

        public Month StartMonth
        {
            get;
            set;
        }

        public Month EndMonth
        {
            get;
            set;
        }

        public SolarHourTime StartHour
        {
            get;
            set;
        }

        public SolarHourTime EndHour
        {
            get;
            set;
        }

        /// <summary>
        /// Steps forward from StartMonth, wrapping from December to January, until EndMonth has
        /// been added. For example, November to February gives November, December, January,
        /// February, and equal bounds give that single month.
        /// </summary>
        public IEnumerable<Month> MonthRange()
        {
            List<Month> returnValue = new List<Month>();

            var month = StartMonth;
            while(true)
            {
                // The wrap check runs before Add, so no value past December enters the list.
                if (month > Month.December)
                {
                    month = Month.January;
                }

                returnValue.Add(month);

                if (month == EndMonth)
                {
                    break;
                }

                month = (Month)((int)month + 1);
            }

            return returnValue;
        }

        /// <summary>
        /// This value is derived from the stored bounds, so it is kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool IsCalendarYear
        {
            get { return StartMonth == Month.January && EndMonth == Month.December; }
        }

        [XmlIgnore]
        public bool IsFullDay
        { 
            get { return StartHour == SolarHourTime.Hour12AMto1AM && EndHour == SolarHourTime.Hour11PMto12AM; }
        }

        public override string ToString()
        {
            var hourLabels = new[] { "12am", "1am", "2am", "3am", "4am", "5am", "6am", "7am", "8am", "9am", "10am", "11am", "12pm", "1pm", "2pm", "3pm", "4pm", "5pm", "6pm", "7pm", "8pm", "9pm", "10pm", "11pm"};

            // EndHour names a slot that ends an hour later, so the label shown is the next hour.
            // Hour11PMto12AM (23) becomes 24, which wraps to 0, "12am".
            var endCell = (int)EndHour + 1;
            if (endCell >= hourLabels.Length)
            {
                endCell = 0;
            }


            // Only the hours are shown: Hour9AMto10AM through Hour4PMto5PM gives "9am - 5pm".
            var returnValue = $"{hourLabels[(int)StartHour]} - {hourLabels[endCell]}";
            return returnValue;
        }

        public static WindowedAccess DefaultClass()
        {

            return new WindowedAccess(DefaultStartMonth, DefaultEndMonth, DefaultStartHour, DefaultEndHour);
        }

        /// <summary>
        /// Produces text such as "March, Entire Day" or "November - February, 9am - 5pm".
        /// </summary>
        public string FullMessage()
        {

            var hourRange = IsFullDay ? "Entire Day" : ToString();


            var monthString = StartMonth.Equals(EndMonth) ? $"{StartMonth}" : $"{StartMonth} - {EndMonth}";
            var returnValue = $"{monthString}, {hourRange}";
            return returnValue;
        }

        /// <summary>
        /// Rebuilds the month list on each call, so a wrapped November–February window contains
        /// January.
        /// </summary>
        public bool IsInRange(Month month)
        {
            return this.MonthRange().Contains(month);
        }
    }
}
