/*
 * Runs a read, write, read sequence against one location's clock as a state machine that advances
 * one step per ControlLoop call. Each call returns true while more calls are needed and false once
 * the sequence has finished. CommandState goes from 0 to 7: start a CP22 read and poll it, pause,
 * start and poll a CP22 write of the group's setup, pause, then start and poll a second read. The
 * location's CompareReadClock against the group decides whether the first read ends the sequence
 * early and what the last read records through ValidateTried. LastAction holds the time each pause
 * is measured from.
 */
using System;


namespace FENLALIO
{
    public class CommandSYLAVIO_Validate : CommandSYLAVIO
    {
        /// <summary>
        /// Holds whichever read or write sub-command is in progress; each start state (0, 3 and 6)
        /// replaces it, and the polling state after it calls its ControlLoop until it reports done.
        /// </summary>
        private CommandSYLAVIO theCommand = new CommandSYLAVIO();
        private DateTime LastAction;

        public CommandSYLAVIO_Validate(Group gp, Location loc)
            : base(gp, loc)
        {
            CommandSYLAVIO theCommand = new CommandCP22_Read(loc);

            // Encodes a read command's message into SendMe here, so SendMeLength is set before any
            // loop pass; the sub-commands the loop actually drives are created fresh in states 0,
            // 3 and 6.
            SendMeLength = theCommand.GetCommand(SendMe);
            CommandState = 0;

            LastAction = new DateTime();
        }

        public override bool ControlLoop()
        {
            bool rtn = false;
            TimeSpan ts;

            switch (CommandState)
            {
                case 0:
                    theCommand = new CommandCP22_Read(_location);
                    theCommand.KickSendCommand();
                    CommandState = 1;
                    rtn = true;
                    break;
                case 1:
                    // The read is treated as done on the first pass its ControlLoop returns false;
                    // until then LastAction is refreshed on every pass, so the 2-second pause in
                    // state 2 counts from the end of the read.
                    if (!theCommand.ControlLoop())
                    {
                        CommandState = CommandState + 1;
                        if (_location != null)
                        {
                            // A positive comparison goes on toward the write; any other result
                            // records ValidateTried(true) and returns false, which ends the
                            // sequence without writing; a null location ends it with nothing
                            // recorded.
                            if (_location.CompareReadClock(_group) > 0)
                            {
                                LastAction = DateTime.Now;
                                rtn = true;
                                break;
                            }
                            else
                            {
                                _location.ValidateTried(true);
                                rtn = false;
                                break;
                            }
                        }
                        else
                        {
                            rtn = false;
                            break;
                        }
                    }
                    LastAction = DateTime.Now;
                    rtn = true;

                    break;
                case 2:
                    ts = DateTime.Now - LastAction;
                    // With LastAction at 10:00:00.000, the first pass at 10:00:02.001 or later
                    // moves on to state 3; earlier passes just return true.
                    if (ts.TotalMilliseconds > 2000)
                    {
                        CommandState = CommandState + 1;
                    }
                    rtn = true;
                    break;
                case 3:
                    theCommand = new CommandCP22_Write(_group, _location);
                    theCommand.KickSendCommand();
                    CommandState = CommandState + 1;
                    // The 7-second pause in state 5 counts from here, when the write starts,
                    // because state 4 never updates LastAction; a write that takes 5 seconds
                    // leaves about 2 seconds of waiting.
                    LastAction = DateTime.Now;
                    rtn = true;
                    break;
                case 4:
                    if (!theCommand.ControlLoop())
                    {
                        CommandState = CommandState + 1;
                    }
                    rtn = true;
                    break;
                case 5:
                    ts = DateTime.Now - LastAction;
                    if (ts.TotalSeconds > 7)
                    {
                        CommandState = CommandState + 1;
                    }
                    rtn = true;
                    break;
                case 6:
                    theCommand = new CommandCP22_Read(_location);
                    theCommand.KickSendCommand();
                    CommandState = CommandState + 1;
                    rtn = true;
                    break;
                case 7:
                    if (!theCommand.ControlLoop())
                    {
                        if (_location != null)
                        {
                            // After the write, a comparison of zero is recorded as true and any
                            // other result as false; in both cases false is returned to end the
                            // sequence.
                            if (_location.CompareReadClock(_group) == 0)
                            {
                                _location.ValidateTried(true);
                            }
                            else
                            {
                                _location.ValidateTried(false);
                            }
                        }
                        rtn = false;
                    }
                    else
                    {
                        rtn = true;
                    }
                    break;
                // Any state past 7 leaves rtn false, so further calls simply report the sequence
                // as finished.
                default:
                    break;
            }
            ts = DateTime.Now - _startTime;
            // The 60-second limit counts from the start of SendThread, so a slow read and write can
            // be cut off before the final read.
            if (ts.TotalSeconds > 60)
            {
                return false;
            }

            return (rtn);
        }
    }
}
