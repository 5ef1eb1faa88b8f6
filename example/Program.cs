/*
 * Starts the host, then runs typed lines until quit, end of input or a quit request.
 */
using System;
using UnityEngine;

host.start();
Console.WriteLine(host.status());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.WriteLine(host.run(line));
