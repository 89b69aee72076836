/*
 * Runs the data-layer classes once against the database in DRAMEVIA_CONNECTION_STRING. It
 * registers a demo user and logs in, then prints the profile, the topics, the questions of lesson
 * 1 and the courses. Last, it adds course 2 to the cart and lists the cart. Every later call uses
 * the user_id that the login returns.
 */
using DRAMEVIA.Common.Entitis;
using DRAMEVIA.Common.Entitis.DomainEntities;
using DRAMEVIA.DL;
using System;
using System.Linq;

// Ví dụ: gọi các lớp DL trên cơ sở dữ liệu mẫu (DRAMEVIA_CONNECTION_STRING)
var userDL = new UserDL();
var courseDL = new CourseDL();
string name = "demo";
Console.WriteLine($"RegisterUser {name}: {userDL.RegisterUser(new ParamAuth { user_name = name, password = "secret", full_name = "Demo User", email = name + "@example.com" })}");
// Single throws unless the login returns exactly one row.
User user = userDL.GetUserLogin(new ParamLogin { user_name = name, password = "secret" }).Single();
Console.WriteLine($"GetUserLogin: {user.user_id} {user.full_name}, role {user.role}");

User profile = userDL.GetProfile(user.user_id);
Console.WriteLine($"GetProfile: topic {profile.current_topic.id}, lesson {profile.current_topic.list_lesson[0].id}, "
    + $"{profile.point} points, {profile.followers.Count} followers, {profile.following.Count} following");

Console.WriteLine("GetAllTopics: " + string.Join(", ", new TopicDL().GetAllTopics().Select(t => $"{t.id} {t.name}")));
Console.WriteLine("GetAllQuestionByLessonId(1): " + string.Join(", ", new LessonDL().GetAllQuestionByLessonId(1).Select(q => $"{q.content} = {q.answer}")));

foreach (Course course in courseDL.GetAllCourses())
{
    Console.WriteLine($"Course {course.id}: {course.name}, {course.price:N0} VND");
}
// AddToCart copies the user's cart id into cart_item, so it prints 0 when the user has no cart
// row.
Console.WriteLine($"AddToCart(course 2): {courseDL.AddToCart(user.user_id, 2)} row");
Console.WriteLine("getCartItems: " + string.Join(", ", userDL.getCartItems(user.user_id).Select(c => c.name)));
