// what the scripts share between scenes: the logged-in player, the chosen game and mission
public class user_data {
    public static string user_name, user_pw, user_hash, user_last_login;
    public static int user_id, user_exp;
    public static string[] user_all_plane_str, user_mission, mission_data;
    public static string game_type;
    public static int back_id;
    public static bool friends_only;
    public static int cur_mission_id, cur_mission_star, cur_mission_exp, cur_mission_jinbi;
    public static string[] cur_mission_enemy;
    // a setting: where the game server answers
    public static string server_url = "http://localhost:8080/";
}
