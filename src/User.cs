/*
 * Two serializable records exchanged as JSON with the remote store. User holds a player's score,
 * food inventory, avatar, game settings and per-game progress, and Admins holds an admin's
 * credentials and the comma-separated names of the users they manage. Their public fields are what
 * gets read and written, and ToString prints them as indented JSON through JsonUtility.
 */
using UnityEngine;
using FullSerializer;

[System.Serializable]
public class User
{
    public string username;
    public string password;

    public int score;

    //inventario
    public int orange;
    public int meat;
    public int lettuce;
    public int chocolate;
    public int egg;
    public int yogur;
    public int flour;
    public int cheese;
    public int sugar;

    //avatar
    public string hair;
    public string shirt;
    public string hat;
    public string trousers;
    public string compl1;
    public string compl2;
    public string compl3;
    public string compl4;
    public float haircolor_r;
    public float haircolor_g;
    public float haircolor_b;
    public float skincolor_r;
    public float skincolor_g;
    public float skincolor_b;

    //configuracion
    public int n0, t0;
    public int n1, t1;
    public int n2, t2;
    public int n3, t3;
    public int n4, t4;
    public int n5, t5;
    public int n6, t6;
    public int pars;
    public bool pago;
    public bool moneda;
    public bool ident;
    public bool bordes;
    public bool repet;

    //hechos
    public int n_rec, n_comp, n_mem, n_puzzle, n_coc, n_ani, n_ord;
    public float t_rec, t_comp, t_mem, t_puzzle, t_coc, t_ani, t_ord;

    public int rec_diff, comp_diff, mem_diff, puzzle_diff, coc_diff, ani_diff, ord_diff;

    public bool chair, desk, vase, shelf, lamp, paperbin, broom, toys;

    public bool isAdmin;




    /// <summary>
    /// Defaults for a newly registered user. Every nX and pars start at 2 and every tX at 0, so
    /// SettingsController shows every number toggle on, and ShopGeneral starts in count mode
    /// because n1 is nonzero.
    /// </summary>
    public User(string u, string p)
    {
        username = u;
        password = p;
        score = 0;
        orange = 0;
        meat = 0;
        lettuce = 0;
        chocolate = 0;
        egg = 0;
        yogur = 0;
        flour = 0;
        cheese = 0;
        sugar = 0;
        hair = shirt = hat = trousers = compl1 = compl2 = compl3 = compl4 = null;
        skincolor_r = skincolor_g = skincolor_b = 1;
        haircolor_r = haircolor_g = haircolor_b = 0;
        n0 = n1 = n2 = n3 = n4 = n5 = n6 = pars = 2;
        t0 = t1 = t2 = t3 = t4 = t5 = t6 = 0;
        pago = moneda = ident = bordes = repet = true;

        n_rec = n_comp = n_mem = n_puzzle = n_coc = n_ani = n_ord = 0;
        // The large starting best time never beats a time target, and any first timed round
        // replaces it.
        t_rec = t_comp = t_mem = t_puzzle = t_coc = t_ani = t_ord = 999999;

        rec_diff = comp_diff = mem_diff = puzzle_diff = coc_diff = ani_diff = ord_diff = 0;

        chair = desk = vase = shelf = lamp = paperbin = broom = toys = isAdmin = false; 
    }

    public string GetUsername()
    {
        return username;
    }

    public string GetPassword()
    {
        return password;
    }
    public bool IsAdmin()
    {
        return isAdmin;
    }
    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }

}

/// <summary>
/// Admin record; users starts as "", so GetUsers builds no buttons for a new admin.
/// </summary>
[System.Serializable]
public class Admins
{
    public string username;
    public string password;
    public string users;
    public bool isAdmin;

    public Admins (string u, string p)
    {
        username = u;
        password = p;
        users = "";
        isAdmin = true;
    }

    public string GetUsername()
    {
        return username;
    }

    public string GetPassword()
    {
        return password;
    }

    public string GetUsers()
    {
        return users;
    }

    public bool IsAdmin()
    {
        return isAdmin;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
}
