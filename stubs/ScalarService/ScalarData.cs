// Stands in for the Scalar server's database: the data file (--data) read into memory, and the output
// folder (--out) where the current data, everything the app uploads and a log of every call are written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using RalviNia.Pda.Sidekick.Core.Service;

namespace ScalarService
{
    public class ScalarUser : UserPDA
    {
        public List<StockHoldingPDA> StockHolding { get; set; } = new List<StockHoldingPDA>();
    }

    public class ApplicationVersion : CurrentVersionPDA
    {
        public int ApplicationId { get; set; }
    }

    public class Pick
    {
        public int UserId { get; set; }
        public string Reference { get; set; }
        public bool Delivered { get; set; }
    }

    public class ScalarData
    {
        public List<ScalarUser> Users { get; set; } = new List<ScalarUser>();
        public List<UserConfigurationPDA> Configuration { get; set; } = new List<UserConfigurationPDA>();
        public List<JobPDA> Jobs { get; set; } = new List<JobPDA>();
        public List<TaskPDA> Tasks { get; set; } = new List<TaskPDA>();
        public List<PhotoTaskPDA> PhotoTasks { get; set; } = new List<PhotoTaskPDA>();
        public List<TaskStockPDA> TaskStock { get; set; } = new List<TaskStockPDA>();
        public List<TaskQuestionnairePDA> TaskQuestionnaires { get; set; } = new List<TaskQuestionnairePDA>();
        public List<QuestionPrePopulationPDA> PrePopulation { get; set; } = new List<QuestionPrePopulationPDA>();
        public List<ProjectPDA> Projects { get; set; } = new List<ProjectPDA>();
        public List<QuestionnairePDA> Questionnaires { get; set; } = new List<QuestionnairePDA>();
        public List<ClientInformationPDA> Clients { get; set; } = new List<ClientInformationPDA>();
        public List<ITLOutletPDA> ItlOutlets { get; set; } = new List<ITLOutletPDA>();
        public List<TimingEntryPda> Clockings { get; set; } = new List<TimingEntryPda>();
        public List<Pick> Picks { get; set; } = new List<Pick>();
        public List<ApplicationVersion> Versions { get; set; } = new List<ApplicationVersion>();
    }

    public class ScalarStore
    {
        private static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };

        public ScalarStore(string dataFile, string outFolder)
        {
            Data = JsonSerializer.Deserialize<ScalarData>(File.ReadAllText(dataFile));
            OutFolder = outFolder;
            Directory.CreateDirectory(OutFolder);
            Log("Start", "", $"data {Path.GetFullPath(dataFile)}, out {Path.GetFullPath(OutFolder)}");
        }

        public ScalarData Data { get; }

        public string OutFolder { get; }

        public ScalarUser FindUser(string username, string hashedPassword)
        {
            return Data.Users.FirstOrDefault(u => u.Username == username && string.Equals(u.Password, hashedPassword, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Writes the current data to data.json in the output folder (usable again as --data).</summary>
        public void Save()
        {
            lock (this)
            {
                File.WriteAllText(Path.Combine(OutFolder, "data.json"), JsonSerializer.Serialize(Data, Indented));
            }
        }

        /// <summary>Appends an uploaded item as one JSON line to NAME.jsonl in the output folder.</summary>
        public void Keep(string name, object item)
        {
            lock (this)
            {
                File.AppendAllText(Path.Combine(OutFolder, name + ".jsonl"), JsonSerializer.Serialize(item) + Environment.NewLine);
            }
        }

        /// <summary>Writes bytes at an offset into a file of a sub-folder of the output folder.</summary>
        public void WriteChunk(string folder, string fileName, long offset, byte[] data)
        {
            Directory.CreateDirectory(Path.Combine(OutFolder, folder));
            using (var stream = new FileStream(Path.Combine(OutFolder, folder, Path.GetFileName(fileName)), FileMode.OpenOrCreate))
            {
                stream.Position = offset;
                stream.Write(data, 0, data.Length);
            }
        }

        public void Log(string call, string username, string detail)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {call} {username} {detail}".TrimEnd();
            lock (this)
            {
                Console.WriteLine(line);
                File.AppendAllText(Path.Combine(OutFolder, "calls.log"), line + Environment.NewLine);
            }
        }
    }
}
