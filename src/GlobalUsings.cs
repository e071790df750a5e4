// Lets App code name the effect classes as Anime.X (Engine.Anime, formerly Sys.Anime).
global using Anime = Engine.Anime;
