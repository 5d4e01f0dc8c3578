/*
 * Groups the schedule day flags and modes with ModeMask; the Mode values 0 to 7 fit in the three
 * bits the mask covers, and the Days bits start at 8, above them.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    public static class Schedule
    {
        
        /// <summary>
        /// For example, Weekly (3) | Mo (8) | Fr (128) is 139; 139 &amp; ModeMask gives 3, which is
        /// Weekly, and 139 &amp; ~ModeMask gives 136, which is Mo | Fr.
        /// </summary>
        public const int ModeMask = 7;
        
        /// <summary>
        /// This Days differs from the namespace-level Days, where Monday is 1; casting between them
        /// turns Mo (8) here into Thursday there.
        /// </summary>
        [Serializable()]
        [Flags()]
        public enum Days
        {
            
            None = 0,
            
            Mo = 8,
            
            Tu = 16,
            
            We = 32,
            
            Th = 64,
            
            Fr = 128,
            
            Sa = 256,
            
            So = 512,
            
            /// <summary>
            /// 1016 is the sum of the seven day bits, from 8 to 512.
            /// </summary>
            All = 1016,

            // Other names for the members above
            Monday = Mo,
            Tuesday = Tu,
            Wednesday = We,
            Thursday = Th,
            Friday = Fr,
            Saturday = Sa,
            Sunday = So,
        }
        
        [Serializable()]
        public enum Mode
        {
            
            ModeNone = 0,
            
            Hourly = 1,
            
            Daily = 2,
            
            Weekly = 3,
            
            Once = 6,
            
            Immediately = 7,

            // Other names for the members above
            NoSchedule = ModeNone,
            Off = ModeNone,
            OncePerWeek = Weekly,

            /// <summary>
            /// WhileActive at 4 sits between Weekly (3) and Once (6), and no member has the value
            /// 5.
            /// </summary>
            WhileActive = 4,
        }
    }
}
