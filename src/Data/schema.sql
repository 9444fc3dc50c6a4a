CREATE TABLE field_officers (id uuid PRIMARY KEY DEFAULT gen_random_uuid(), name text);
CREATE TABLE jobs (id uuid PRIMARY KEY DEFAULT gen_random_uuid(), submitted_at timestamptz DEFAULT now(),
  price numeric, status text, admin_notes text, reviewed_at timestamptz, reviewed_by text,
  assigned_officer_id uuid, assigned_at timestamptz, assigned_by text);
CREATE TABLE messages (id uuid PRIMARY KEY DEFAULT gen_random_uuid(), submission_id uuid, sender_id text,
  content text, is_admin_message boolean, created_at timestamptz);
