/*
 * Chooses and places date-based axis ticks and formats their labels. ComputeStep snaps a requested
 * step in days to a table entry or a whole number of years. GetNextLabelTick then classifies that
 * step as a year, month, quarter, half-month or week step, picks label formats, and moves the
 * first tick to the matching calendar boundary. ProcessTicks and OffsetValue advance tick by tick
 * using those flags, and FormatLabel renders each value. The flags and formats set by
 * GetNextLabelTick are shared state, so it has to run before the other tick and label methods.
 */
namespace DravoTec.WinForms {
    using System;
    using System.Globalization;

    internal class DateTimeAxisLabeler : AxisStepper, AxisData {

        // triples of: step threshold, step, minor step (all in days)
        readonly static double[] stepTable = {
            180d, 365d, 30d,
            90d, 180d, 30d,
            60d, 90d, 30d,
            30d, 60d, 15d,
            14d, 30d, 7d,
            7d, 15d, 7d,
            1d, 7d, 1d,
            0.5, 1d, 1d,
            0.25, 0.5, 0.041666666666666664,
            0.125, 0.25, 0.041666666666666664,
            0.08333333333333333, 0.125, 0.041666666666666664,
            0.041666666666666664, 0.08333333333333333, 0.041666666666666664,
            0.020833333333333332, 0.041666666666666664, 0.010416666666666666,
            0.010416666666666666, 0.020833333333333332, 0.003472222222222222,
            0.006944444444444444, 0.010416666666666666, 0.003472222222222222,
            0.003472222222222222, 0.006944444444444444, 0.003472222222222222,
            0.0006944444444444445, 0.003472222222222222, 0.0006944444444444445,
            0.00034722222222222224, 0.0006944444444444445, 0.00017361111111111112,
            0.00017361111111111112, 0.00034722222222222224, 5.787037037037037e-05,
            0.00011574074074074075, 0.00017361111111111112, 5.787037037037037e-05,
            5.787037037037037e-05, 0.00011574074074074075, 5.787037037037037e-05,
            1.1574074074074073e-05, 5.787037037037037e-05, 1.1574074074074073e-05,
            5.787037037037037e-06, 1.1574074074074073e-05, 1.1574074074074073e-05
        };

        bool alignToMonthEnd = false;
        bool isMonthStep = false;
        bool isYearStep = false;
        bool isHalfMonthStep = false;
        bool isWeekStep = false;
        bool isQuarterStep = false;
        /// <summary>
        /// Year of the last month label that got the year suffix; GetNextLabelTick resets it to -1
        /// so the first month-step label formatted carries the year.
        /// </summary>
        int lastYear;
        string labelFormat;
        string yearFormat;

        public DateTimeAxisLabeler(Axis axis, IDataArray data, int index) : base(axis, data, index) {
        }

        public void ClampRange(ref double min, ref double max) {
        }

        public void ComputeStep(double range, ref double step, ref double minorStep) {
            // Steps above a year become whole years, with a minor step of one year per started ten
            // years: a step of 800 gives ceil(800 / 365) = 3, so the step is 1095 and the minor
            // step is ceil(3 / 10) * 365 = 365.
            if (step > 365) {
                // years are special
                double multipleOf365 = Math.Ceiling(step / 365);
                step = multipleOf365 * 365;
                minorStep = Math.Ceiling(multipleOf365 / 10) * 365;
                return;
            }
            double newStep = 0;
            double newMinorStep = 0;
            AxisFormat labelsFormat = this.OwnerAxis.LabelsFormat.Format;
            // The table applies to steps of a day or more, or to any step when labels show time;
            // smaller steps under date-only formats are forced to one day.
            if ((labelsFormat == AxisFormat.Time) ||
                (labelsFormat == AxisFormat.DateTime) ||
                !(step < 1)) {
                int num = stepTable.Length;
                // Thresholds are scanned from largest to smallest, so the first one the step
                // exceeds wins: a step of 20 first exceeds 14 and becomes 30 with a minor step of
                // 7.
                for (int k = 0; k < num; k += 3) {
                    if (step > stepTable[k]) {
                        newStep = stepTable[k + 1];
                        newMinorStep = stepTable[k + 2];
                        break;
                    }
                }
            } else {
                step = 1;
            }

            // Reached when the step was forced to 1 or exceeds no threshold; the step is kept and
            // the minor step equals it.
            if (newStep == 0) {
                minorStep = step;
                return;
            }
            step = newStep;
            if (AxisStyles.AutoMinorStep == (this.OwnerAxis.Style & AxisStyles.AutoMinorStep)) {
                minorStep = newMinorStep;
            } else {
                minorStep = 0;
            }
        }

        public double GetNextLabelTick(double value, double start, double step, ref bool formatLabels) {
            DateTime time;
            bool centered = false;
            this.Initialize();
            this.stepSize = Math.Abs(step);
            value = base.SeekIndex(value, start);
            this.isQuarterStep = false;
            this.alignToMonthEnd = false;
            this.isWeekStep = false;
            this.isHalfMonthStep = false;
            this.isYearStep = false;
            this.isMonthStep = false;
            this.lastYear = -1;

            // Steps are classified in days: 365 or more is a year step, exact multiples of 30 are
            // month steps (90 being a quarter), 15 is a half-month step and 7 a week step. Only
            // single-year, one-month and quarter steps count as centered.
            if (this.stepSize >= 365) {
                this.isYearStep = true;
                centered = this.stepSize < 730;
            } else {
                int months = (int)this.stepSize / 30;
                if (months * 30 == this.stepSize) {
                    this.isMonthStep = true;
                    if (months == 3) {
                        this.isQuarterStep = true;
                        centered = true;
                    } else {
                        centered = months == 1;
                    }
                } else if (this.stepSize == 15) {
                    this.isHalfMonthStep = true;
                } else if (this.stepSize == 7) {
                    this.isWeekStep = true;
                }
            }

            this.labelFormat = null;
            this.yearFormat = null;
            // Without AutoFirstLabel the first tick sits at offset 0 and labelFormat stays null,
            // so FormatLabel falls back to plain number formatting.
            if (AxisStyles.AutoFirstLabel != (this.OwnerAxis.Style & AxisStyles.AutoFirstLabel)) {
                return 0;
            }
            if ((AxisStyles.AutoCenter == (this.OwnerAxis.Style & AxisStyles.AutoCenter)) && centered) {
                formatLabels = true;
            }
            this.alignToMonthEnd = true;

            if (formatLabels) {
                this.labelFormat = this.OwnerAxis.LabelsFormat.CustomFormat;
                this.yearFormat = null;
                if (!string.IsNullOrEmpty(this.labelFormat)) {
                    // CustomFormat holds up to five ';'-separated slots: other steps, month
                    // labels, the year suffix for month labels, quarter labels and year labels. A
                    // missing slot leaves null and the defaults below apply.
                    string[] formats = this.labelFormat.Split(';');
                    if (this.isMonthStep) {
                        if (this.isQuarterStep) {
                            this.labelFormat = (formats.Length < 4) ? null : formats[3];
                        } else {
                            this.labelFormat = (formats.Length < 2) ? null : formats[1];
                        }
                        this.yearFormat = (formats.Length < 3) ? null : formats[2];
                    } else if (this.isYearStep) {
                        this.labelFormat = (formats.Length < 5) ? null : formats[4];
                    } else {
                        this.labelFormat = formats[0];
                    }
                }
                if (null == this.yearFormat) {
                    // Default suffix appended to month labels whenever the year changes.
                    this.yearFormat = " `yy";
                }
                if (string.IsNullOrEmpty(this.labelFormat)) {
                    if (this.isMonthStep) {
                        if (this.isQuarterStep) {
                            // FormatLabel replaces {q} with the quarter number.
                            this.labelFormat = "Q{q}";
                        } else {
                            this.labelFormat = (this.OwnerAxis.LabelsFormat.Format != AxisFormat.LongDate) ? "MMM" : "MMMM";
                        }
                    } else if (this.isYearStep) {
                        this.labelFormat = "yyyy";
                    } else {
                        this.labelFormat = null;
                    }
                }
            }

            time = ChartHelpers.a(value);
            if (this.isMonthStep) {
                if (this.isQuarterStep) {
                    // Rounds the month up to the last month of its quarter: May gives (5 + 2) / 3
                    // * 3 = 6, so the first tick lands on June 30.
                    int quarterEndMonth = (time.Month + 2) / 3 * 3;
                    time = new DateTime(time.Year, quarterEndMonth,
                                        DateTime.DaysInMonth(time.Year, quarterEndMonth));
                } else {
                    int lastDay = DateTime.DaysInMonth(time.Year, time.Month);
                    if (time.Day != lastDay) {
                        time = new DateTime(time.Year, time.Month, lastDay);
                    }
                }
            } else if (this.isHalfMonthStep) {
                // Half-month ticks sit on the 15th or on the month's last day, whichever comes
                // next.
                if (time.Day <= 15) {
                    time = new DateTime(time.Year, time.Month, 15);
                } else {
                    time = new DateTime(time.Year, time.Month,
                                        DateTime.DaysInMonth(time.Year, time.Month));
                }
            } else if (this.isWeekStep) {
                // DayOfWeek counts Sunday as 0, so this moves to the following Sunday, or a full
                // week ahead when the value is already a Sunday.
                time = time.AddDays(7 - (int)time.DayOfWeek);
            } else if (this.isYearStep) {
                time = new DateTime(time.Year, 12,
                                    DateTime.DaysInMonth(time.Year, 12));
            } else {
                // Any other step rounds the value up to the next multiple of the step.
                time = ChartHelpers.a(System.Math.Ceiling(value / this.stepSize) * this.stepSize);
            }

            double firstTick = ChartHelpers.ToDateValue(time);
            return this.FindNextValue(true, firstTick - value, ref firstTick);
        }

        public double ProcessTicks(double value, double max, out bool hasData, out bool isMajor, ref double next) {
            isMajor = true;
            hasData = HasData();
            // At or past max the method returns 1, and it stores the adjusted value in next only
            // when there is data.
            if (value >= max) {
                if (HasData()) {
                    next = GetAdjustedValue(value);
                }
                return 1;
            }
            value = GetAdjustedValue(value);
            double num = OffsetValue(value);

            return this.FindNextValue(false, num - value, ref next);
        }

        protected override double OffsetValue(double value) {
            DateTime time = ChartHelpers.a(value);
            if (isMonthStep) {
                // Adds whole months. With alignToMonthEnd the result is pushed to the month's last
                // day, because AddMonths(1) from Feb 28 gives Mar 28, which is then moved on to
                // Mar 31.
                time = time.AddMonths((int)(this.stepSize / 30));
                if (alignToMonthEnd) {
                    int day = DateTime.DaysInMonth(time.Year, time.Month);
                    if (time.Day < day) {
                        time = time.AddDays(day - time.Day);
                    }
                }
                return ChartHelpers.ToDateValue(time);
            }
            if (isYearStep) {
                time = time.AddYears((int)(this.stepSize / 365));
                return ChartHelpers.ToDateValue(time);
            }
            if (isHalfMonthStep) {
                // Alternates between the 15th and the month's last day. A day before the 15th
                // moves to the 15th, a day between moves to the month end, and the last day moves
                // to the 15th of the next month.
                int day = DateTime.DaysInMonth(time.Year, time.Month);
                if (time.Day < 15) {
                    time = new DateTime(time.Year, time.Month, 15);
                } else if (time.Day != day) {
                    time = new DateTime(time.Year, time.Month, day);
                } else {
                    time = new DateTime(time.Year, time.Month, 15);
                    time = time.AddMonths(1);
                }
                return ChartHelpers.ToDateValue(time);
            }
            // Week steps and other day-based steps add the step size directly.
            return value + this.stepSize;
        }

        public string FormatLabel(double value, ValueFormat format) {
            if (null == this.labelFormat) {
                return format.FormatNumber(value);
            }
            DateTime time = ChartHelpers.a(value);
            int year = time.Year;
            CultureInfo formatProvider = format.Culture;
            string text;
            if (isQuarterStep) {
                // Quarter number from the month: August gives (8 - 1) / 3 + 1 = 3.
                int quarter = ((time.Month - 1) / 3) + 1;
                text = this.labelFormat.Replace("{q}", quarter.ToString(formatProvider));
            } else {
                text = this.labelFormat;
            }
            // Only month labels get the year suffix, and only when the year differs from the
            // previous month label's year, so labels formatted in ascending order show the year
            // once per year.
            if (isMonthStep && (lastYear != year)) {
                lastYear = year;
                return time.ToString(text + this.yearFormat, formatProvider);
            }
            return time.ToString(text, formatProvider);
        }

    }
}
