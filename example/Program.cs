/*
 * Builds a small project in memory, hands it with a SimServer kernel to a SimulatorControl, and
 * runs GUI commands by name against it. The command names come from the command line, or default
 * to Build, Download and Start of the one simulation system. Each command's root message and
 * sub-messages are printed, and every event of the control is echoed to the console. Start returns
 * as soon as its background run begins, so Main polls the control's State until that run leaves
 * Running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using torneTec.SystemDesk.Components.SimulatorControl.Exceptions;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.Simulations;
using torneTec.Veos.Common.Components;

namespace torneTec.SystemDesk.Components.SimulatorControl.Example
{
	/// <summary>
	/// Does the host program's part: makes a small project, creates the component, and executes the GUI commands
	/// named on the command line (Build, Download and Start without names).
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// EngineVpu names its own compiler. BrakeVpu leaves Compiler unset, so Build falls
			// back to DefaultHostPcCompiler for it. Build needs both TSM names to be in the
			// control's board table and each VPU to have at least one ECU configuration.
			var engine = new Vpu { Id = Guid.NewGuid(), Name = "EngineVpu", Tsm = "WORKSPACE_HOSTPC", Compiler = "Microsoft Windows C-Compiler" };
			engine.EcuConfigurations.Add("EngineEcu");
			var brake = new Vpu { Id = Guid.NewGuid(), Name = "BrakeVpu", Tsm = "RTK_HOSTPC" };
			brake.EcuConfigurations.Add("BrakeEcu");
			var system = new SimulationSystem { Name = "Vehicle" };
			system.Vpus.Add(engine);
			system.Vpus.Add(brake);
			var drive = new SimulationGroup { Name = "Drive" };
			// With CyclicEventInterval 100 ms, each step advances 0.1 s. Ignition therefore takes
			// three steps (33, 66, 100 %) and Cruise five (20 % up to 100 %), run one after the
			// other in list order.
			drive.Simulations.Add(new Simulation { Name = "Ignition", StopTime = 0.3 });
			drive.Simulations.Add(new Simulation { Name = "Cruise", StopTime = 0.5 });
			var experiment = new Experiment { Name = "TestDrive", SimulationSystem = system, CyclicEventInterval = 100 };
			experiment.SimulationGroups.Add(drive);
			var project = new Project { ActiveExperiment = experiment };
			project.SimulationSystems.Add(system);

			// The OSA file goes to <temp>/SimulatorControlExample/Vehicle/Vehicle.osa, and results
			// go to a Results folder beside it.
			var control = new SimulatorControl(project, new SimServer(), Path.Combine(Path.GetTempPath(), "SimulatorControlExample"));
			// Set before Build, so the OSA file records RealTimeSimulation=True. During the run it
			// makes the background thread sleep 100 ms between steps.
			control.RealTimeSimulation = true;
			control.BuildCompleted += buildState => Console.WriteLine("BuildCompleted: " + buildState);
			control.SimulationStarted += () => Console.WriteLine("SimulationStarted");
			control.SimulationPaused += () => Console.WriteLine("SimulationPaused");
			control.SimulationResumeFromPause += () => Console.WriteLine("SimulationResumeFromPause");
			control.CyclicNotification += () => Console.WriteLine("CyclicNotification");
			control.SimulationProgressChanged += (time, percent) => Console.WriteLine("SimulationProgressChanged: " + time + " s, " + percent + " %");
			control.SimulationCompleted += (errorState, message) => Console.WriteLine("SimulationCompleted: " + errorState + ", " + message);

			// Each lambda reads control and system when it is invoked, so the commands act on the
			// state the earlier commands left behind.
			var guiItems = new Dictionary<string, Func<IMessageHelper>>
			{
				{ SimulatorControlGuiCommands.BuildGuiCommand, () => control.Build() },
				{ SimulatorControlGuiCommands.DownloadGuiCommand, () => control.Download(system) },
				{ SimulatorControlGuiCommands.StartGuiCommand, () => control.Start() },
				{ SimulatorControlGuiCommands.StepGuiCommand, () => control.Step() },
				{ SimulatorControlGuiCommands.PauseGuiCommand, () => control.Pause() },
				{ SimulatorControlGuiCommands.StopGuiCommand, () => control.Stop() },
				{ SimulatorControlGuiCommands.ConfigureGuiCommand, () => control.RefreshSimulationSystem(system) },
			};
			// Names are matched exactly as dictionary keys. Any arguments at all replace the
			// default sequence.
			string[] names = args.Length > 0 ? args : new[] { SimulatorControlGuiCommands.BuildGuiCommand, SimulatorControlGuiCommands.DownloadGuiCommand, SimulatorControlGuiCommands.StartGuiCommand };
			foreach (string name in names)
			{
				if (!guiItems.TryGetValue(name, out Func<IMessageHelper> command))
				{
					// An unknown name is reported with the list of valid names and skipped, and
					// the following names still run.
					Console.WriteLine("Unknown command '" + name + "'. Known: " + string.Join(" ", guiItems.Keys));
					continue;
				}
				try
				{
					IMessageHelper message = command();
					Console.WriteLine(name + ": " + message.RootMessage);
					foreach (string line in message.Messages)
					{
						Console.WriteLine("  " + line);
					}
				}
				catch (SimulatorControlBaseException exception)
				{
					// Only the component's own exception base type is caught here, and the next
					// command then runs. Any other exception leaves Main.
					Console.WriteLine(name + ": " + exception.GetType().Name + ": " + exception.Message);
				}
			}
			// This also stops waiting when the run is paused, or when it never started because an
			// earlier command failed.
			while (control.State == SimulationState.Running)
			{
				Thread.Sleep(50);
			}
		}
	}
}
