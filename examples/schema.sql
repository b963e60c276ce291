-- The example's database (PostgreSQL, served as SQL Server or Oracle by the stand-ins in stubs/).
DROP VIEW IF EXISTS order_totals;
DROP TABLE IF EXISTS order_lines, orders, products, customers;
CREATE TABLE customers (customer_id serial PRIMARY KEY, name varchar(50) NOT NULL, email varchar(100), created timestamp DEFAULT now());
COMMENT ON COLUMN customers.name IS 'Name of the customer';
CREATE TABLE products (product_id int PRIMARY KEY, title varchar(80) NOT NULL, price numeric(10,2), in_stock bool DEFAULT true);
CREATE TABLE orders (order_id int PRIMARY KEY, customer_id int NOT NULL REFERENCES customers, ordered timestamp);
CREATE TABLE order_lines (order_id int REFERENCES orders, line_no smallint, product_id int NOT NULL REFERENCES products, quantity int DEFAULT 1, PRIMARY KEY (order_id, line_no));
CREATE VIEW order_totals AS SELECT o.order_id, sum(l.quantity) AS quantity FROM orders o JOIN order_lines l ON l.order_id = o.order_id GROUP BY o.order_id;
