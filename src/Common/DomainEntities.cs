/*
 * Parameter and result shapes for login, registration and the admin statistics.
 */
using System.Collections.Generic;

namespace DRAMEVIA.Common.Entitis.DomainEntities
{
    public class ParamLogin
    {
        public string user_name { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// phone_number may stay null; the example and the tests register users without it.
    /// </summary>
    public class ParamAuth
    {
        public string user_name { get; set; }
        public string password { get; set; }
        public string full_name { get; set; }
        public string email { get; set; }
        public string phone_number { get; set; }
    }

    // Số liệu tổng quan của các tuần gần đây
    public class OverView
    {
        /// <summary>
        /// UserDLTests shows GetDataOverView(n) filling these with new users, bought courses and
        /// order totals from the last n weeks.
        /// </summary>
        public int new_user { get; set; }
        public int bought_course { get; set; }
        public decimal proceeds { get; set; }
    }

    public class DataChart
    {
        public string time { get; set; }
        public decimal quantity { get; set; }
    }

    /// <summary>
    /// Each series has one DataChart per week with a dd/MM label in time, except the category
    /// series, which puts the category name in time.
    /// </summary>
    public class DataAllChart
    {
        public IEnumerable<DataChart> dataUserChart { get; set; }
        public IEnumerable<DataChart> dataCourseChart { get; set; }
        public IEnumerable<DataChart> dataProceedChart { get; set; }
        public IEnumerable<DataChart> dataCourseCategoryChart { get; set; }
    }
}
