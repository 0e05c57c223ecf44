// The worker thread, its delegate and the NumericUpDown extensions are the m520 plug-in's (022).
global using ThreadWorker = ServiceApplication.Devices.m520.Classes.ThreadWorker;
global using ThreadedMethod = ServiceApplication.Devices.m520.Classes.ThreadedMethod;
global using static ServiceApplication.Devices.m520.Classes.NumericUpDownExtension;
