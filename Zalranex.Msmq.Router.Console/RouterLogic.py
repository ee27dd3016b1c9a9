# Uses the names that RouterData.py defines.
def GetDestQueuePathByMessage(message):
    return Routes.get(message.Label, DefaultQueuePath)
