using System;
using System.Collections.Generic;
using System.Linq;

namespace OutputManager
{
    /// <summary>
    /// Kind of a message; the window colours and sorts the messages by it.
    /// </summary>
    public enum Level
    {
        Debug,
        Error,
        Info,
        Message,
        Result,
        Success,
        Warning
    }

    /// <summary>
    /// One line of output with its level.
    /// </summary>
    public class Message
    {
        public Level level;
        private readonly string message;

        public Message(Level level, string message)
        {
            this.level = level;
            this.message = message;
        }

        public string GetMessage()
        {
            return message;
        }
    }

    /// <summary>
    /// Collects the messages of a calculation in the order they are added. Prechecks and evaluation
    /// count the Error messages held here, so the store is emptied with Clear before each new
    /// calculation.
    /// </summary>
    public static class OutputManager
    {
        private static readonly List<Message> messages = new List<Message>();
        // Open paragraphs; text lines are indented by one tab for each.
        private static int paragraphDepth;

        public static void AddMessage(Level level, string message)
        {
            messages.Add(new Message(level, message));
        }

        /// <summary>
        /// A line of the text dump, kept at Debug level and indented under the open paragraphs.
        /// </summary>
        public static void AddTxtMessage(string message)
        {
            AddMessage(Level.Debug, new string('\t', paragraphDepth) + message);
        }

        public static void StartParagraph(string title)
        {
            AddTxtMessage(title);
            paragraphDepth++;
        }

        public static void EndParagraph(int count = 1)
        {
            paragraphDepth = Math.Max(0, paragraphDepth - count);
        }

        /// <summary>
        /// All messages; newestFirst gives the last added first, the order the results are written
        /// for (a value before its heading, the bottom layer before the upper one).
        /// </summary>
        public static Message[] GetAll(bool newestFirst)
        {
            return Ordered(messages, newestFirst).ToArray();
        }

        public static List<Message> GetAllOfLevel(Level level, bool newestFirst = false)
        {
            return Ordered(messages.Where(x => x.level == level), newestFirst).ToList();
        }

        public static void Clear()
        {
            messages.Clear();
            paragraphDepth = 0;
        }

        private static IEnumerable<Message> Ordered(IEnumerable<Message> list, bool newestFirst)
        {
            return newestFirst ? list.Reverse() : list;
        }
    }
}
