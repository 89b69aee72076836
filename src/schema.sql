-- Cơ sở dữ liệu của tầng DL (MariaDB). Không có khóa ngoại: DeleteUser xóa user bằng một câu DELETE.
CREATE DATABASE IF NOT EXISTS dramevia CHARACTER SET utf8mb4;
USE dramevia;

CREATE TABLE user (
  user_id CHAR(36) PRIMARY KEY,
  user_name VARCHAR(100) NOT NULL,
  password VARCHAR(255) NOT NULL,
  full_name VARCHAR(255),
  email VARCHAR(255),
  phone_number VARCHAR(50),
  image VARCHAR(255),
  role VARCHAR(50),
  target INT DEFAULT 20,
  point INT DEFAULT 0,
  gem INT DEFAULT 0,
  current_lesson_id INT DEFAULT 1,
  created_date DATETIME
);
CREATE TABLE follow (follower_id CHAR(36) NOT NULL, following_id CHAR(36) NOT NULL, PRIMARY KEY (follower_id, following_id));
CREATE TABLE user_streak (id INT AUTO_INCREMENT PRIMARY KEY, user_id CHAR(36) NOT NULL, time DATE NOT NULL, score INT DEFAULT 0);
CREATE TABLE topic (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(255) NOT NULL);
-- name: số thứ tự của bài học trong chủ đề
CREATE TABLE lesson (id INT AUTO_INCREMENT PRIMARY KEY, topic_id INT NOT NULL, name INT NOT NULL);
CREATE TABLE word (id INT AUTO_INCREMENT PRIMARY KEY, lesson_id INT NOT NULL, en_meaning VARCHAR(255), vn_meaning VARCHAR(255), type VARCHAR(50));
CREATE TABLE learned_word (user_id CHAR(36) NOT NULL, word_id INT NOT NULL, last_time DATETIME NOT NULL, PRIMARY KEY (user_id, word_id));
CREATE TABLE question (id INT AUTO_INCREMENT PRIMARY KEY, lesson_id INT NOT NULL, content VARCHAR(500), answer VARCHAR(255));
CREATE TABLE category (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(255) NOT NULL);
CREATE TABLE teacher (id INT AUTO_INCREMENT PRIMARY KEY, full_name VARCHAR(255) NOT NULL);
CREATE TABLE course (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(255) NOT NULL, description TEXT, price DECIMAL(12,2) DEFAULT 0, category_id INT, teacher_id INT);
CREATE TABLE cart (id INT AUTO_INCREMENT PRIMARY KEY, created_date DATE, user_id CHAR(36) NOT NULL);
CREATE TABLE cart_item (id INT AUTO_INCREMENT PRIMARY KEY, cart_id INT NOT NULL, course_id INT NOT NULL);
CREATE TABLE bought_course (id INT AUTO_INCREMENT PRIMARY KEY, user_id CHAR(36) NOT NULL, course_id INT NOT NULL, created_date DATETIME DEFAULT CURRENT_TIMESTAMP);
CREATE TABLE orders (id INT AUTO_INCREMENT PRIMARY KEY, user_id CHAR(36) NOT NULL, total_price DECIMAL(12,2) NOT NULL, created_date DATETIME DEFAULT CURRENT_TIMESTAMP);

DELIMITER //
CREATE PROCEDURE Proc_InsertUser(IN user_id CHAR(36), IN user_name VARCHAR(100), IN password VARCHAR(255), IN full_name VARCHAR(255),
  IN email VARCHAR(255), IN phone_number VARCHAR(50), IN image VARCHAR(255), IN role VARCHAR(50), IN target INT, IN point INT,
  IN gem INT, IN current_lesson_id INT, IN created_date DATETIME)
BEGIN
  INSERT INTO user VALUES (user_id, user_name, password, full_name, email, phone_number, image, role, target, point, gem, current_lesson_id, created_date);
END //

CREATE PROCEDURE Proc_UpdateUser(IN user_id CHAR(36), IN user_name VARCHAR(100), IN password VARCHAR(255), IN full_name VARCHAR(255),
  IN email VARCHAR(255), IN phone_number VARCHAR(50), IN image VARCHAR(255), IN role VARCHAR(50), IN target INT, IN point INT)
BEGIN
  UPDATE user u SET u.user_name = user_name, u.password = password, u.full_name = full_name, u.email = email,
    u.phone_number = phone_number, u.image = image, u.role = role, u.target = target, u.point = point
  WHERE u.user_id = user_id;
END //

-- Các sự kiện có ngày mà tổng quan và chart đếm: user mới, khóa học được mua, tiền order
CREATE VIEW view_event AS
  SELECT 'user' AS kind, u.created_date, 1 AS amount FROM user u
  UNION ALL SELECT 'course', b.created_date, 1 FROM bought_course b
  UNION ALL SELECT 'order', o.created_date, o.total_price FROM orders o //

-- time: số tuần trước; số liệu từ time tuần trước đến hôm nay
CREATE PROCEDURE Proc_GetOverView(IN time INT)
  SELECT COUNT(e.kind = 'user' OR NULL) AS new_user, COUNT(e.kind = 'course' OR NULL) AS bought_course,
    IFNULL(SUM(IF(e.kind = 'order', e.amount, 0)), 0) AS proceeds
  FROM view_event e WHERE e.created_date >= CURDATE() + INTERVAL 1 DAY - INTERVAL time WEEK //

-- Chart của một loại sự kiện: mỗi tuần một dòng, từ time tuần trước đến tuần này; time là ngày đầu của tuần
CREATE PROCEDURE Proc_GetDataChart(IN time INT, IN kind VARCHAR(10))
  WITH RECURSIVE w(n) AS (SELECT time UNION ALL SELECT n - 1 FROM w WHERE n > 0)
  SELECT DATE_FORMAT(CURDATE() + INTERVAL 1 DAY - INTERVAL n + 1 WEEK, '%d/%m') AS time,
    (SELECT IFNULL(SUM(e.amount), 0) FROM view_event e WHERE e.kind = kind
      AND e.created_date >= CURDATE() + INTERVAL 1 DAY - INTERVAL n + 1 WEEK
      AND e.created_date < CURDATE() + INTERVAL 1 DAY - INTERVAL n WEEK) AS quantity
  FROM w ORDER BY n DESC //

CREATE PROCEDURE Proc_GetDataUserChart(IN time INT) CALL Proc_GetDataChart(time, 'user') //
CREATE PROCEDURE Proc_GetDataCourseChart(IN time INT) CALL Proc_GetDataChart(time, 'course') //
CREATE PROCEDURE Proc_GetDataProceedChart(IN time INT) CALL Proc_GetDataChart(time, 'order') //
DELIMITER ;

-- Nội dung mẫu mà không code nào ghi
INSERT INTO topic (id, name) VALUES (1, 'Greetings'), (2, 'Food');
INSERT INTO lesson (id, topic_id, name) VALUES (1, 1, 1), (2, 1, 2), (3, 2, 1), (4, 2, 2);
INSERT INTO word (lesson_id, en_meaning, vn_meaning, type) VALUES
  (1, 'hello', 'xin chào', 'interjection'), (1, 'goodbye', 'tạm biệt', 'interjection'), (1, 'friend', 'bạn', 'noun'),
  (2, 'thank you', 'cảm ơn', 'phrase'), (2, 'sorry', 'xin lỗi', 'phrase'),
  (3, 'rice', 'cơm', 'noun'), (3, 'water', 'nước', 'noun'), (3, 'eat', 'ăn', 'verb'),
  (4, 'bread', 'bánh mì', 'noun'), (4, 'drink', 'uống', 'verb');
INSERT INTO question (lesson_id, content, answer) VALUES
  (1, 'xin chào', 'hello'), (1, 'tạm biệt', 'goodbye'), (1, 'bạn', 'friend'),
  (2, 'cảm ơn', 'thank you'), (2, 'xin lỗi', 'sorry'),
  (3, 'cơm', 'rice'), (3, 'nước', 'water'),
  (4, 'bánh mì', 'bread'), (4, 'uống', 'drink');
INSERT INTO category (id, name) VALUES (1, 'Giao tiếp'), (2, 'Ngữ pháp');
INSERT INTO teacher (id, full_name) VALUES (1, 'Nguyễn Văn An');
INSERT INTO course (id, name, description, price, category_id, teacher_id) VALUES
  (1, 'Tiếng Anh giao tiếp cơ bản', 'Mẫu câu hằng ngày', 200000, 1, 1),
  (2, 'Tiếng Anh giao tiếp nâng cao', 'Hội thoại công việc', 350000, 1, 1),
  (3, 'Ngữ pháp căn bản', 'Thì và cấu trúc câu', 150000, 2, 1);
