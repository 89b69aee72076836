/*
 * Reads and writes users and their related data in MySQL through Dapper: profiles with follow
 * lists, login and registration, daily streaks, learned words with a recency grade, cart and
 * purchased courses, and dashboard figures. Each method builds a new MySqlConnection and stores it
 * in the inherited _dbConnection before issuing queries, so the methods share that one field
 * rather than holding connections of their own. Related writes build on each other. RegisterUser
 * creates the cart row that getCartItems and InsertBoughtCourse later join through.
 * UpdateUserCurrentLesson writes the per-day user_streak rows that GetUserStreak reads back as a
 * seven-day strip.
 */
using Dapper;
using DRAMEVIA.Common;
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using DRAMEVIA.DL.Interfaces;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DRAMEVIA.DL
{
    public class UserDL : BaseDL<User>, IUserDL
    {
        public IEnumerable<User> GetAllUser()
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            // Sorted by point descending with created_date as tie-break, so equal scores keep the
            // order in which users were created.
            string sqlQuery = "SELECT * FROM user order by user.point desc,created_date";
            // Dapper buffers Query results by default, so the rows are already in memory when the
            // connection is closed below.
            var res = _dbConnection.Query<User>(sqlQuery);
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// Lấy thông tin người dùng
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        public User GetProfile(Guid userId)
        {
            // Delegates entirely, so a profile carries the same current topic and follow lists
            // that GetUserById builds.
            return GetUserById(userId);
        }

        /// <summary>
        /// Lấy thông tin người dùng theo id
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        public User GetUserById(Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = $"SELECT * FROM user where user_id = '{userId}' ";
            // Null when no user has this id; the lookups that follow are skipped and null is
            // returned.
            var res = _dbConnection.QueryFirstOrDefault<User>(sqlQuery);
            if (res != null)
            {
                Topic topic = new Topic();
                Lesson lesson = new Lesson();
                // The inner join with topic means a lesson whose topic row is missing is treated
                // as not found, leaving current_topic unset.
                sqlQuery = $"SELECT l.* FROM lesson l INNER JOIN topic t ON l.topic_id = t.id WHERE l.id = '{res.current_lesson_id}';";
                lesson = _dbConnection.QueryFirstOrDefault<Lesson>(sqlQuery);
                if (lesson != null)
                {
                    // The Topic is only partly filled: its id plus a one-item list holding the
                    // current lesson.
                    topic.id = lesson.topic_id;
                    topic.list_lesson = new List<Lesson>();
                    topic.list_lesson.Add(lesson);
                    res.current_topic = topic;
                }
                // Followers are users appearing as follower_id in a follow row whose following_id
                // is this user; only five columns are read, so the other User fields stay at their
                // defaults.
                sqlQuery = $"SELECT u.user_id,u.user_name,u.full_name, u.image, u.point FROM user u INNER JOIN follow f ON u.user_id = f.follower_id AND f.following_id = '{userId}';";
                res.followers = _dbConnection.Query<User>(sqlQuery).ToList();
                // Same join reversed: users this user follows, found where this user is the
                // follower_id.
                sqlQuery = $"SELECT u.user_id,u.user_name,u.full_name, u.image, u.point FROM user u INNER JOIN follow f ON u.user_id = f.following_id AND f.follower_id = '{userId}';";
                res.following = _dbConnection.Query<User>(sqlQuery).ToList();
            }
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// Lấy chi tiết user để login
        /// </summary>
        /// <param name="param">đối tượng login</param>
        /// <returns></returns>
        public IEnumerable<User> GetUserLogin(ParamLogin param)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "SELECT * FROM user WHERE user_name = @user_name "
                + "AND password = @password";
            // Returns every matching row rather than one user, leaving the caller to treat an
            // empty sequence as a failed login.
            var res = _dbConnection.Query<User>(sqlQuery, new { user_name = param.user_name, password = param.password });
            _dbConnection.Close();
            return res;
        }

        public IEnumerable<User> GetByName(string name)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "SELECT * FROM user WHERE user_name like @name ";
            // Wrapped in % on both sides for a substring match, e.g. "an" becomes "%an%" and
            // matches any user_name containing "an".
            var res = _dbConnection.Query<User>(sqlQuery, new { name = "%" + name + "%" });
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// lấy danh sách trạng thái chuỗi ngày đầu tiền 
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        public List<UserStreak> GetUserStreak(Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            List<UserStreak> res = new List<UserStreak>();
            // The window runs from six days ago through today, seven days in all; end is tomorrow
            // so that BETWEEN on date strings still includes today's rows.
            DateTime end = DateTime.Now.AddDays(1);
            DateTime aWeekBefore = DateTime.Now.AddDays(-6);
            string sqlQuery = $"SELECT * FROM user_streak us" +
                $" WHERE us.time between '{aWeekBefore.ToString("yyyy-MM-dd")}' AND '{end.ToString("yyyy-MM-dd")}' AND us.user_id = '{userId}' ORDER BY us.time";
            // Rows are fetched once and then matched in memory per day by their yyyy-MM-dd text,
            // so the time of day on a stored row does not matter.
            List<UserStreak> temp = _dbConnection.Query<UserStreak>(sqlQuery).ToList();
            do
            {
                UserStreak userStreak = new UserStreak();
                // Days with no stored row get a placeholder with score 0 for this user, so the
                // result always has one entry per day even when the table has none.
                userStreak.score = 0;
                userStreak.time = aWeekBefore;
                UserStreak tempStreak = temp.Where(
                    n => n.time.ToString("yyyy-MM-dd")
                    .Equals(aWeekBefore.ToString("yyyy-MM-dd"))).FirstOrDefault();
                if (tempStreak != null)
                {
                    userStreak = tempStreak;
                }
                else
                {
                    userStreak.user_id = userId;
                }
                // DayOfWeek runs from Sunday = 0 to Saturday = 6. Monday (1) becomes "T2" and
                // Saturday (6) becomes "T7"; Sunday takes the else branch and becomes "CN".
                int weekDay = (int)aWeekBefore.DayOfWeek;
                if (weekDay >= 1 && weekDay <= 6)
                {
                    userStreak.week_day = String.Format("T{0}", weekDay + 1);
                }
                else
                {
                    userStreak.week_day = "CN";
                }
                aWeekBefore = aWeekBefore.AddDays(1);
                res.Add(userStreak);
            } while (!aWeekBefore.ToString("yyyy-MM-dd").Equals(end.ToString("yyyy-MM-dd")));
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// lấy tất cả chủ đề
        /// </summary>
        /// <returns></returns>
        public List<Topic> GetAllTopic()
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "SELECT * FROM topic";
            return _dbConnection.Query<Topic>(sqlQuery).ToList();
        }

        /// <summary>
        /// lấy tất cả từ đã học
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        public List<Word> getLearnedWord(Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            List<Word> res = new List<Word>();
            // Joins each learned word to its learned_word row so last_time records when this user
            // last saw it.
            string sqlQuery = $"SELECT w.id,w.en_meaning, w.vn_meaning, w.type, lw.last_time FROM word w INNER JOIN learned_word lw ON w.id = lw.word_id WHERE lw.user_id = '{userId}';";
            res = _dbConnection.Query<Word>(sqlQuery).ToList();
            DateTime now = DateTime.Now;
            foreach(Word word in res)
            {
                // TimeSpan components are parts, not totals: Hours is only 0–23 and is consulted
                // only when Days is 0.
                TimeSpan time = now.Subtract(word.last_time);
                int days = time.Days;
                int hours = time.Hours;
                int minutes = time.Minutes;
                int seconds = time.Seconds;
                // Grades recency into strong. More than 10 days gives 1, 5–10 days gives 2, 1–4
                // days or any hours gives 3, and minutes or seconds give 4. For example, 7 days 3
                // hours gives "7 ngày trước" with strong 2.
                if (days > 0)
                {
                    word.time = days.ToString() + " ngày trước";
                    if (days > 10)
                    {
                        word.strong = 1;
                    }
                    else
                    if (days >= 5)
                    {
                        word.strong = 2;
                    }                         
                    else
                    {
                        word.strong = 3;
                    }
                }
                else
                if (hours > 0)
                {
                    word.time = hours.ToString() + " tiếng trước";
                    word.strong = 3;
                }
                else
                if (minutes > 0)
                {
                    word.time = minutes.ToString() + " phút trước";
                    word.strong = 4;
                }
                else
                {
                    word.time = seconds.ToString() + " giây trước";
                    word.strong = 4;
                }
            }
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// lấy danh sách khóa học trong giỏ hàng
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns></returns>
        public List<Course> getCartItems(Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            // Courses reach the user through cart_item and then cart, so only items in carts owned
            // by this user are returned.
            string sqlQuery = "SELECT c.* FROM course c INNER JOIN cart_item ci ON c.id = ci.course_id "
                + $"INNER JOIN cart c1 ON ci.cart_id = c1.id WHERE c1.user_id = '{userId}';";
            return _dbConnection.Query<Course>(sqlQuery).ToList();
        }

        /// <summary>
        /// Thêm mới user
        /// </summary>
        /// <param name="paramUser">user cần thêm</param>
        /// <returns></returns>
        public int AddUser(User paramUser)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "Proc_InsertUser";
            // The whole User object is handed to Dapper, which turns its public properties into
            // stored-procedure parameters by name.
            int res = _dbConnection.Execute(sqlQuery, paramUser, commandType: System.Data.CommandType.StoredProcedure);
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// Cập nhật user
        /// </summary>
        /// <param name="paramUser">user cần update</param>
        /// <returns></returns>
        public int UpdateUser(User paramUser)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "Proc_UpdateUser";
            // Only these ten fields become procedure parameters; gem, current_lesson_id and
            // created_date are not sent through this path.
            var dynamicParameters = new {
                user_id = paramUser.user_id,
                user_name = paramUser.user_name,
                password = paramUser.password,
                full_name = paramUser.full_name,
                email = paramUser.email,
                phone_number = paramUser.phone_number,
                image = paramUser.image,
                role = paramUser.role,
                target = paramUser.target,
                point = paramUser.point
            };
            int res = _dbConnection.Execute(sqlQuery, dynamicParameters, commandType: System.Data.CommandType.StoredProcedure);
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// Update current_lesson_id và point khi hoàn thành bài học
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <param name="point">điểm được cộng thêm</param>
        /// <param name="gem">kim cương được cộng thêm</param>
        /// <returns></returns>
        public int UpdateUserCurrentLesson(Guid userId, int point, int gem)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            int res = 0;
            // Advances the lesson pointer by exactly one and adds point and gem to the stored
            // totals in one statement, whatever lesson was completed.
            string sqlQuery = $"UPDATE user u set u.current_lesson_id = u.current_lesson_id + 1," +
                $"u.point = u.point + {point}, u.gem = u.gem + {gem}"
                + $" WHERE u.user_id = '{userId}';";
            res = _dbConnection.Execute(sqlQuery);
            // Streak bookkeeping runs only when a user row was updated. For an unknown id the
            // method returns 0 and touches no streak.
            if(res > 0)
            {
                String timeNow = DateTime.Now.ToString("yyyy-MM-dd");
                sqlQuery = $"SELECT * FROM user_streak us WHERE us.user_id = '{userId}' and us.time = '{timeNow}';";
                UserStreak userStreak = _dbConnection.QueryFirstOrDefault<UserStreak>(sqlQuery);
                // Upserts today's streak. An existing row for today's date gets point added to its
                // score; otherwise a new row starts with score equal to point.
                if (userStreak != null)
                {
                    sqlQuery = $"UPDATE user_streak us SET us.score = us.score + {point} WHERE us.user_id = '{userId}' AND time = '{timeNow}';";
                }
                else
                {
                    sqlQuery = $"INSERT INTO user_streak (user_id, time, score) VALUES ('{userId}', NOW(), {point});";
                }
                // The returned count comes from the streak statement, not the user update.
                res = _dbConnection.Execute(sqlQuery);
            }
            return res;
        }
        
        /// <summary>
        /// đăng kí thông tin user
        /// </summary>
        /// <param name="param">đối tượng đăng kí</param>
        /// <returns>true or false</returns>
        public bool RegisterUser(ParamAuth param)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            bool res = true;
            string sqlQuery = "SELECT * FROM user WHERE (user_name = @user_name || email = @email);";
            // A registration is refused when either the user name or the email is already taken by
            // any user.
            var resAuth = _dbConnection.Query<User>(sqlQuery, new { user_name = param.user_name, email = param.email }).ToList();
            // The id is generated here so that the same value can be used for both the user row
            // and the new cart row.
            var guid = Guid.NewGuid();
            if (resAuth.Count > 0)
            {
                res = false;
            }
            else
            {
                // New users start with image 'user.jpg', role 'learner', target 20, zero point and
                // gem, and current_lesson_id 1. UpdateUserCurrentLesson later increments that
                // lesson id.
                sqlQuery = "INSERT INTO user (user_id, user_name, password, full_name, email, phone_number, image, role,target,point,gem,current_lesson_id, created_date) " +
                    $"VALUES ('{guid}', @user_name, @password, @full_name, @email, @phone_number, 'user.jpg','learner',20,0,0,1,current_date());";
                // Null fields are replaced with empty strings before insert.
                var insertParameters = new
                {
                    user_name = param.user_name ?? "",
                    password = param.password ?? "",
                    full_name = param.full_name ?? "",
                    email = param.email ?? "",
                    phone_number = param.phone_number ?? ""
                };
                if (_dbConnection.Query<User>(sqlQuery, insertParameters) != null)
                {
                    // Every registered user gets a cart. getCartItems and InsertBoughtCourse find
                    // a user's items only through this cart row.
                    sqlQuery = $"insert into cart (created_date, user_id) values(current_date(), '{guid}'); ";
                    _dbConnection.QueryFirstOrDefault<int>(sqlQuery);
                }
            }
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// xóa user bằng id
        /// </summary>
        /// <param name="userId">Id người dùng</param>
        /// <returns>true or false</returns>
        public bool DeleteUser(Guid userId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            bool res = false;
            string sqlQuery = $"DELETE FROM user WHERE user.user_id = '{userId}'";
            // True only when at least one row was deleted; an unknown id yields false.
            if (_dbConnection.Execute(sqlQuery) > 0)
            {
                res = true;
            }
            _dbConnection.Close();
            return res;
        }

        /// <summary>
        /// xóa cart_item và thêm mới bought_course
        /// </summary>
        /// <param name="uerId">Id user</param>
        /// <param name="listCourseId">danh sách id khóa học</param>
        /// <returns></returns>
        public int InsertBoughtCourse(Guid uerId, List<int> listCourseId)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            // An empty list skips every query, and the method returns this initial value.
            int res = 999999;
            string sqlQuery = "";
            // Produces the IN list for the cart cleanup, e.g. [3, 7] becomes "3,7".
            string listCourse = String.Join(",", listCourseId.Select(x => x.ToString()).ToArray());
            if (listCourseId.Count > 0)
            {
                foreach(int item in listCourseId)
                {
                    // The INSERTs are concatenated into one batch, so [3, 7] sends two statements
                    // in a single Execute, which returns the total rows inserted.
                    sqlQuery += String.Format("INSERT INTO bought_course ( user_id, course_id) VALUES ( '{0}', {1});", uerId, item);
                }
                res = _dbConnection.Execute(sqlQuery);
                // Cart items are removed only after at least one purchase row went in, and only
                // for the purchased course ids in this user's cart; the delete count becomes the
                // result.
                if (res > 0)
                {
                    sqlQuery = $"DELETE FROM cart_item WHERE cart_id IN ( SELECT c.id AS cart_id FROM cart c WHERE c.user_id = '{uerId}') and course_id IN ({listCourse});";
                    res = _dbConnection.Execute(sqlQuery);
                }
                _dbConnection.Close();
            }
            return res;
        }

        /// <summary>
        /// Lấy dữ liệu OverView
        /// </summary>
        /// <param name="time">số tuần trước</param>
        /// <returns></returns>
        public OverView GetDataOverView(int time)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            string sqlQuery = "Proc_GetOverView";
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("time", time);
            // The procedure's first row becomes the overview, or null when it returns none.
            var res =_dbConnection.Query<OverView>(sqlQuery, dynamicParameters, commandType: System.Data.CommandType.StoredProcedure);
            _dbConnection.Close();
            return res.FirstOrDefault();
        }

        /// <summary>
        /// Lấy tất cả dữ liệu chart
        /// </summary>
        /// <param name="time">số tuần trước</param>
        /// <returns></returns>
        public DataAllChart GetDataAllChart(int time)
        {
            using IDbConnection dbConnection = _dbConnection = new MySqlConnection(_connectionString);
            DataAllChart res = new DataAllChart();
            string sqlQuery = "Proc_GetDataUserChart";
            var dynamicParameters = new DynamicParameters();
            // Each of the three chart procedures is passed time minus one, e.g. time 4 sends 3.
            dynamicParameters.Add("time", time - 1);
            res.dataUserChart = _dbConnection.Query<DataChart>(sqlQuery, dynamicParameters, commandType: System.Data.CommandType.StoredProcedure);
            sqlQuery = "Proc_GetDataCourseChart";
            dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("time", time - 1);
            res.dataCourseChart = _dbConnection.Query<DataChart>(sqlQuery, dynamicParameters, commandType: System.Data.CommandType.StoredProcedure);
            sqlQuery = "Proc_GetDataProceedChart";
            dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("time", time - 1);
            res.dataProceedChart = _dbConnection.Query<DataChart>(sqlQuery, dynamicParameters, commandType: System.Data.CommandType.StoredProcedure);
            // Counts courses per category and aliases the category name as time, so the rows fit
            // the same DataChart shape as the procedure results.
            sqlQuery = "SELECT c1.name AS time, COUNT(1) AS quantity FROM course c INNER JOIN category c1 ON c.category_id = c1.id GROUP BY c.category_id;";
            res.dataCourseCategoryChart = _dbConnection.Query<DataChart>(sqlQuery).ToList();
            _dbConnection.Close();
            return res;
        }
    }
}
