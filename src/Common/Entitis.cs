/*
 * Row types whose snake_case property names match the table columns, so Dapper maps query results
 * onto them and sends them as command parameters.
 */
using System;
using System.Collections.Generic;

namespace DRAMEVIA.Common.Entitis
{
    // Dòng của các bảng. Thành viên kiểu class là field để Dapper không gửi chúng làm tham số.
    public class User
    {
        /// <summary>
        /// BaseDL keys its queries on &lt;table&gt;_id, which for User is this column.
        /// </summary>
        public Guid user_id { get; set; }
        public string user_name { get; set; }
        public string password { get; set; }
        public string full_name { get; set; }
        public string email { get; set; }
        public string phone_number { get; set; }
        public string image { get; set; }
        /// <summary>
        /// Registration sets learner here and lesson 1 in current_lesson_id, as UserDLTests checks.
        /// </summary>
        public string role { get; set; }
        public int target { get; set; }
        public int point { get; set; }
        public int gem { get; set; }
        public int current_lesson_id { get; set; }
        public DateTime created_date { get; set; }
        /// <summary>
        /// The profile queries fill this with the topic of the current lesson; UserDLTests finds it
        /// null once the user sits on the last lesson.
        /// </summary>
        public Topic current_topic;
        public List<User> followers;
        public List<User> following;
    }

    public class Topic
    {
        public int id { get; set; }
        public string name { get; set; }
        public List<Lesson> list_lesson;
    }

    public class Lesson
    {
        public int id { get; set; }
        public int topic_id { get; set; }
        /// <summary>
        /// Holds the lesson's number within its topic, which GetAllQuestionByTopicId matches
        /// against its lessonName argument.
        /// </summary>
        public int name { get; set; }
    }

    public class Word
    {
        public int id { get; set; }
        public string en_meaning { get; set; }
        public string vn_meaning { get; set; }
        public string type { get; set; }
        public DateTime last_time { get; set; }
        /// <summary>
        /// time is the age of last_time as text, and strong is a 1 to 4 score that falls as that
        /// age grows; getLearnedWord sets both.
        /// </summary>
        public string time { get; set; }
        public int strong { get; set; }
    }

    public class Question
    {
        public int id { get; set; }
        public int lesson_id { get; set; }
        public string content { get; set; }
        public string answer { get; set; }
    }

    public class UserStreak
    {
        public Guid user_id { get; set; }
        public DateTime time { get; set; }
        public int score { get; set; }
        public string week_day { get; set; }
    }

    public class Course
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public decimal price { get; set; }
        public int category_id { get; set; }
        public int teacher_id { get; set; }
        /// <summary>
        /// Not a course column: only GetCoursesById computes it through an EXISTS subquery, so the
        /// other course queries leave it false.
        /// </summary>
        public bool is_bought { get; set; }
    }

    public class Category
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class Teacher
    {
        public int id { get; set; }
        public string full_name { get; set; }
    }

    public class Order
    {
        public int id { get; set; }
        public Guid user_id { get; set; }
        public decimal total_price { get; set; }
    }
}
