using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Reportschedule
{
    /// <summary>
    /// The schedule values of a report definition. Which of them count depends on the schedule
    /// type; Extensions.Update and Parse turn them into the schedule fields and back.
    /// </summary>
    public class ReportScheduleItemParam
    {
        public DateTime? Date { get; set; }

        public Days? Days { get; set; }

        public DayOfWeek? DayOfWeek { get; set; }

        public int? DayOfMonth { get; set; }
    }
}
