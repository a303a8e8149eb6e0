/*
 * Keeps one named player's saved game state: pot and per-seat money, the last round's hitter, and
 * a list of rounds. Statistics are derived by counting rounds. Profiles are written to and read
 * from a file named after the profile in the application data folder, using
 * DataContractSerializer. Load creates and saves a fresh profile when no file exists.
 * StartNewRound appends rounds, and the money methods move fixed amounts between a player and the
 * pot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Linq;
using N0;

namespace N0
{
    [Serializable]
    public class Profile
    {
        public String Name;
        
        public Int32 LastHitter;
        
        public Single PotMoney;
        /// <summary>
        /// Each seat starts with 1000 when a profile is constructed.
        /// </summary>
        public Single LastHumanMoney = 1000;
        public Single LastJayjayMoney = 1000;
        public Single LastJoyjoyMoney = 1000;

        public List<T25> Rounds = new List<T25>();
        
        public Profile(String name)
        {
            Name = name;
            // -1 marks that no last hitter is recorded; CollectPot resets it to this value.
            LastHitter = -1;
        }

        public Int32 TotalWins { get { return CountWins(0); } }
        /// <summary>
        /// Divides the wins of player index 0 by all rounds, including any round whose EndType is
        /// still None. For example, 3 wins in 4 rounds gives 0.75, which ToString shows as a
        /// percentage. With no rounds the result is 0.
        /// </summary>
        public Single WinningPercent { get { if (Rounds.Count != 0) return (Single)TotalWins / (Single)Rounds.Count; return 0; } }

        public T25 CurrentRound
        {
            get
            {
                if (Rounds.Count != 0)
                    return Rounds[Rounds.Count - 1];

                return null;
            }
        }
        
        /// <summary>
        /// Saving happens before the new round is added, so the file holds only the rounds that
        /// existed before this call.
        /// </summary>
        public void StartNewRound()
        {
            // save the profile
            Profile.Save(this);

            // create new round
            T25 round = new T25();
            round.DateTimeStart = DateTime.Now;
            round.EndType = T0.None;
            
            Rounds.Add(round);
        }

        public Int32 CountWins(Int32 playerIndex)
        {
            // Only finished rounds count; a round with EndType None is skipped for wins, losses
            // and burns.
            return Rounds.Count(r => r.EndType != T0.None && r.Hitter == playerIndex);
        }

        public Int32 CountLosses(Int32 playerIndex)
        {
            return Rounds.Count(r => r.EndType != T0.None && r.Hitter != playerIndex);
        }

        public Int32 CountBurns(int playerIndex)
        {
            // Index 1 reads JayjayBurned and 2 reads JoyjoyBurned; any other index, including 0,
            // reads YouBurned.
            if (playerIndex == 1)
                return Rounds.Count(r => r.EndType != T0.None && r.JayjayBurned);
            else if (playerIndex == 2)
                return Rounds.Count(r => r.EndType != T0.None && r.JoyjoyBurned);
            else
                return Rounds.Count(r => r.EndType != T0.None && r.YouBurned);
        }
        
        public Int32 CountDrawWins(Int32 playerIndex)
        {
            return Rounds.Count(r => r.EndType == T0.Drawed && r.Hitter == playerIndex);
        }

        public Int32 CountTongItsWins(Int32 playerIndex)
        {
            return Rounds.Count(r => r.EndType == T0.TongIts && r.Hitter == playerIndex);
        }

        public Int32 CountStackExhaustedWins(Int32 playerIndex)
        {
            return Rounds.Count(r => r.EndType == T0.StackExhausted && r.Hitter == playerIndex);
        }

        public void ExecuteFunction(T10 player)
        {
            // Moves a fixed 5 from the player into the pot. TakeFromPot reverses this, and
            // CollectPot pays out the whole pot.
            player.Money -= 5;
            PotMoney += 5;
        }

        public void TakeFromPot(T10 player)
        {
            player.Money += 5;
            PotMoney -= 5;
        }

        public void CollectPot(T10 player)
        {
            player.Money += PotMoney;
            PotMoney = 0;
            LastHitter = -1;
        }

        public override String ToString()
        {
            return String.Concat(Name, " [", TotalWins, "W, ", CountLosses(0), "L, ", Rounds.Count, "R, ", WinningPercent.ToString("P"), "]");
        }
        
        public static void Save(Profile profile)
        {
            // The profile name becomes the file name, so profiles with the same name share one
            // file. File.Create overwrites any existing file.
            String path = Path.Combine(T12.AppDataPath, profile.Name + T12.ProfileExtension);

            using (Stream stream = File.Create(path))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(Profile));
                serializer.WriteObject(stream, profile);

                stream.Close();
            }
        }
        
        public static void Delete(String name)
        {
            String finelPath = Path.Combine(T12.AppDataPath, name + T12.ProfileExtension);

            // Errors while deleting are ignored, so a file that cannot be removed stays without
            // notice.
            if (File.Exists(finelPath) == true)
            {
                try
                {
                    File.Delete(finelPath);
                }
                catch (Exception) { }
            }
        }

        public static Profile Load(String name)
        {
            String path = Path.Combine(T12.AppDataPath, name + T12.ProfileExtension);

            // doesnt exist, so create it!
            if (File.Exists(path) == false)
            {
                Profile newProfile = new Profile(name);
                Save(newProfile);

                return newProfile;
            }

            Profile profile = null;
            
            using (Stream stream = File.OpenRead(path))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(Profile));
                profile = (Profile)serializer.ReadObject(stream);

                stream.Close();
            }

            return profile;
        }
    }
}
